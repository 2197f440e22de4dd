/*
 * Shows the sign-in-changed message box once and reports through Calculate when the player has
 * closed it. The first call with the Guide idle opens the box, sets messageShownFlag and returns
 * Title. Every later call returns messageResult, which stays Continue until the box's callback
 * sets it to EndScene.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using CustomAvatarAnimation;

namespace XNA_framework
{
    /// <summary>
    /// エラーメッセージウィンドウ表示シーン
    /// </summary>
    class SceneErrorMessage : Scene
    {
        /// <summary>メッセージの結果</summary>
        private SceneNumber messageResult;
        /// <summary>メッセージを表示したか</summary>
        private bool messageShownFlag;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneErrorMessage()
        {
            this.sceneName = typeof(SceneErrorMessage).Name;
            this.messageResult = SceneNumber.Continue;
            this.messageShownFlag = false;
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

            // メッセージボックスが出現していない時は表示を始める
            if (!Guide.IsVisible && !this.messageShownFlag)
            {
                Guide.BeginShowMessageBox(
                    GuideMessage.TitleCaution(false),          // 表示するメッセージボックスのタイトル
                    GuideMessage.MessageChangeStatus(false),   // 表示するメッセージボックスの本文
                    GuideMessage.AnswerOK(false),              // ボタンをA, B, X, Yまたはその組み合わせに
                    0,
                    MessageBoxIcon.Alert,                      // メッセージボックスの本文に表示するアイコンを指定(3:警告)
                    // メッセージボックスが閉じられた時に呼ばれるコールバックを指定
                    ResultMessageBoxCallBack,
                    null);
                // 一度だけ表示したいので状態を変更！
                this.messageShownFlag = true;
                ret = SceneNumber.Title;
            }
            else
            {
                // Continue while the box is open, EndScene once the callback has run.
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
        /// Sprite に関係する物の描画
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
            // Completes the asynchronous box; the chosen button is discarded, since OK is the only
            // answer.
            Guide.EndShowMessageBox(result);
            this.messageResult = SceneNumber.EndScene;
        }
        #endregion
    }
}
