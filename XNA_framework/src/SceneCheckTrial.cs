/*
 * Shows a one-time trial-mode notice and reports through Calculate when the scene is finished.
 * Calculate first lets ten calls pass. After that, in trial mode it opens the Guide message box;
 * outside trial mode it steps messageResult from Continue to Title to EndScene over two calls. The
 * box's callback sets messageResult to EndScene, and Calculate hands messageResult on while the
 * Guide is visible.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using CustomAvatarAnimation;

namespace XNA_framework
{
    /// <summary>
    /// お試し版警告ウィンドウ表示シーン
    /// </summary>
    class SceneCheckTrial : Scene
    {
        /// <summary>メソッド呼び出し回数</summary>
        private int frameCount;
        /// <summary>メッセージの結果</summary>
        private SceneNumber messageResult;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneCheckTrial()
        {
            this.sceneName = typeof(SceneCheckTrial).Name;
            this.frameCount = 0;
            this.messageResult = SceneNumber.Continue;
        }
        /// <summary>
        /// 必要なファイルのロード
        /// </summary>
        public override void LoadContent()
        {
        }
        /// <summary>
        /// 必要なファイルのアンロード
        /// </summary>
        public override void UnloadContent()
        {
        }
        #region Update and Draw
        /// <summary>
        /// 画面更新処理
        /// </summary>
        public override SceneNumber Calculate()
        {
            SceneNumber ret = SceneNumber.Continue;

            // タイトル画面に出したいので、一定時間更新を待つ
            if (this.frameCount < 10)
            {
                this.frameCount++;
                return ret;
            }

            if (Guide.IsTrialMode)
            {
                // メッセージボックスが出現していない時は表示を始める
                if (!Guide.IsVisible)
                {
                    // Returns Title on the frame it opens the box; later frames with the Guide
                    // open return messageResult.
                    Guide.BeginShowMessageBox(
                        GuideMessage.TitleCaution(false),          // 表示するメッセージボックスのタイトル
                        GuideMessage.MessageTrial(false),   // 表示するメッセージボックスの本文
                        GuideMessage.AnswerOK(false),              // ボタンをA, B, X, Yまたはその組み合わせに
                        0,
                        MessageBoxIcon.Alert,                      // メッセージボックスの本文に表示するアイコンを指定(3:警告)
                        // メッセージボックスが閉じられた時に呼ばれるコールバックを指定
                        ResultMessageBoxCallBack,
                        null);
                    // 一度だけ表示したいので状態を変更！
                    ret = SceneNumber.Title;
                }
                else
                {
                    ret = this.messageResult;
                }
            }
            else
            {
                // 次状態へ
                if (this.messageResult == SceneNumber.Continue)
                {
                    this.messageResult = SceneNumber.Title;
                }
                // 待ち処理終了
                else if (this.messageResult == SceneNumber.Title)
                {
                    this.messageResult = SceneNumber.EndScene;
                }
                ret = this.messageResult;
            }

            return ret;
        }
        /// <summary>
        /// 画面描画処理
        /// </summary>
        public override void Draw()
        {
            this.sceneManager.GraphicsDevice.Clear(Color.Black);
        }
        /// <summary>
        /// Sprite に関する物の描画
        /// </summary>
        public override void DrawSprite()
        {
        }
        /// <summary>
        /// メッセージボックスが閉じられた時に呼ばれるコールバック
        /// </summary>
        /// <param name="result"></param>
        private void ResultMessageBoxCallBack(IAsyncResult result)
        {
            // Any button or dismissal ends the scene; the choice is not examined.
            int? choice = Guide.EndShowMessageBox(result);
            this.messageResult = SceneNumber.EndScene;
        }
        #endregion
    }
}
