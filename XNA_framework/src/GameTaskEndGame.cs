using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    /// <summary>
    /// ゲームタスク:ゲームの終了処理
    /// </summary>
    class GameTaskEndGame : GameTask
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sceneManager"></param>
        /// <param name="sceneGame"></param>
        public GameTaskEndGame(SceneManager sceneManager, SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;
        }
        /// <summary>
        /// ゲームタスクの更新
        /// </summary>
        public override void Update()
        {
        }
        /// <summary>
        /// 画面への描画
        /// </summary>
        public override void Draw()
        {
            this.sceneManager.GraphicsDevice.Clear(Color.Black);
        }
        /// <summary>
        /// Sprite に関する描画
        /// </summary>
        public override void DrawSprite()
        {
        }
    }
}
