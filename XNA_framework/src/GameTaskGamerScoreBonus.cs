/*
 * Adds bonus seconds to sceneGame.TotalGameTime based on the signed-in player's gamer score, as a
 * short sequence that advances one step per frame. Update runs one step at a time: wait for game
 * time to pass, then read the score and derive the bonus. Next it fades the black overlay out,
 * pauses 1.5 s, adds the bonus, and after 2 s more switches the game task to target setting. The
 * timed steps share totalElapsedGameTime, which is reset between them. Draw renders the maps,
 * extras and player avatar each frame, while DrawSprite picks its overlays from the same step
 * value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using CustomAvatarAnimation;

namespace XNA_framework
{
    /// <summary>
    /// ゲームタスク:ゲーマースコアによるボーナス時間の加算
    /// </summary>
    class GameTaskGamerScoreBonus : GameTask
    {
        /// <summary>
        /// Fadeの速さ
        /// </summary>
        private const float FADE_SPEED = 0.02f;
        /// <summary>進捗状況ステップ</summary>
        private short step;
        /// <summary>ゲーマースコア</summary>
        private string gamerScore;
        /// <summary>ボーナス時間</summary>
        private string bonusTime;
        /// <summary>ゲーマースコアを表示している計算時間</summary>
        private TimeSpan totalElapsedGameTime;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sceneManager"></param>
        /// <param name="sceneGame"></param>
        public GameTaskGamerScoreBonus(SceneManager sceneManager, SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;
            // step indexes the sequence in Update: 0 reads the score, 1 fades in, 2 adds the
            // bonus, 3 waits and hands over; DrawSprite reads the same value.
            this.step = 0;
            // Both strings stay empty until step 0 fills them; bonusTime must hold a whole number
            // of seconds by the time step 2 parses it.
            this.gamerScore = "";
            this.bonusTime = "";
            this.totalElapsedGameTime = new TimeSpan();
        }
        /// <summary>
        /// ゲームタスクの更新
        /// </summary>
        public override void Update()
        {
            // Only one step runs per call, and each step moves on by incrementing step itself, so
            // the next step first runs on the following frame.
            switch (this.step)
            {
                case 0:
                    WaitRenderAvatar();
                    break;
                case 1:
                    UpdateFadeIn();
                    break;
                case 2:
                    CalculateGamerScoreBonus();
                    break;
                case 3:
                    StandbySetTarget();
                    break;
            }

            // The avatar animation and the extras keep updating on every frame, whatever the step.
            this.sceneGame.Player.UpdateAnimation(this.sceneManager.GameTime);
            this.sceneGame.ExtraManager.Update(this.sceneManager.GameTime);
        }
        /// <summary>
        /// アバターの描画を待つ
        /// </summary>
        /// <returns></returns>
        private void WaitRenderAvatar()
        {
            totalElapsedGameTime = totalElapsedGameTime.Add(this.sceneManager.GameTime.ElapsedGameTime);
            // Any positive elapsed time passes this test, so the score is read on the first frame
            // that reports elapsed game time.
            if (totalElapsedGameTime.TotalSeconds > 0)
            {
                // A missing gamer counts as a score of 0, which yields no bonus.
                int score = sceneManager.GamerTagManager.GamerInfo.Gamer != null ?
                    (int)sceneManager.GamerTagManager.GamerInfo.Gamer.GetProfile().GamerScore :
                    0;
                gamerScore = score.ToString();
                // One second per full 1000 points, capped at 60: 850 gives 0, 12345 gives 12 by
                // integer division, 75000 gives 60.
                if (score < 1000)
                {
                    bonusTime = "0";
                }
                else if (score < 60000)
                {
                    bonusTime = (score / 1000).ToString();
                }
                else
                {
                    bonusTime = "60";
                }
                step++;
            }
        }
        /// <summary>
        /// フェードイン
        /// </summary>
        /// <returns></returns>
        private void UpdateFadeIn()
        {
            // At 0.02 per update, an overlay starting at 1.0 reaches 0 after about 50 updates.
            this.sceneGame.FadeAlpha -= FADE_SPEED;

            if (this.sceneGame.FadeAlpha <= 0.0f)
            {
                // Clamp so the overlay is never drawn with a negative alpha, and zero the timer so
                // step 2 measures its own 1.5 s from the end of the fade.
                this.sceneGame.FadeAlpha = 0.0f;
                this.totalElapsedGameTime = new TimeSpan();
                step++;
            }
        }
        /// <summary>
        /// ゲーマースコア
        /// </summary>
        /// <returns></returns>
        private void CalculateGamerScoreBonus()
        {
            totalElapsedGameTime = totalElapsedGameTime.Add(this.sceneManager.GameTime.ElapsedGameTime);
            if (totalElapsedGameTime.TotalMilliseconds > 1500)
            {
                totalElapsedGameTime = new TimeSpan();
                // With bonusTime "12" this adds 12 seconds to TotalGameTime, and only once,
                // because the timer reset and step++ happen in the same branch.
                TimeSpan bonus = new TimeSpan(0, 0, int.Parse(bonusTime));
                this.sceneGame.TotalGameTime = this.sceneGame.TotalGameTime.Add(bonus);
                step++;
            }
        }
        /// <summary>
        /// ターゲット設定開始
        /// </summary>
        /// <returns></returns>
        private void StandbySetTarget()
        {
            totalElapsedGameTime = totalElapsedGameTime.Add(this.sceneManager.GameTime.ElapsedGameTime);
            // This test stays true on every frame past 2 s; changing TaskNumber is what moves the
            // game on from this task.
            if (totalElapsedGameTime.TotalSeconds > 2.0)
            {
                this.sceneGame.TaskNumber = SceneGame.GameTaskNumber.TargetSetting;
            }
        }
        #region Draw
        /// <summary>
        /// 画面への描画
        /// </summary>
        public override void Draw()
        {
            // SpriteBatch drawing can leave depth testing off, so the default depth state is
            // restored before any 3D mesh is drawn.
            this.sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            this.sceneManager.GraphicsDevice.Clear(Color.SkyBlue);

            //-------------------------------------------------------
            //３Ｄ
            Map[] mapArray = this.sceneGame.MapManager.MapArray;
            foreach (Map map in mapArray)
            {
                foreach (ModelMesh mesh in map.FloorModel.Meshes)
                {
                    // Only the view matrix is refreshed here; every effect on a floor mesh must be
                    // a BasicEffect, or the cast in this loop throws.
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.View = this.sceneGame.ViewMatrix;
                    }
                    mesh.Draw();
                }
            }
            {
                // The frustum combines the current view and projection, so ExtraManager.Draw
                // receives the visible volume together with the view.
                BoundingFrustum viewFrustum
                    = new BoundingFrustum(sceneGame.ViewMatrix * sceneGame.ProjectionMatrix);

                this.sceneGame.ExtraManager.Draw(viewFrustum, this.sceneGame.ViewMatrix);

                ModelDrawTest(this.sceneGame.ViewMatrix);

                if (this.sceneGame.Player != null)
                {
                    // Rotates about the avatar's own origin first, then translates to Position
                    // plus Move; the reverse order would swing the avatar around the world origin.
                    this.sceneGame.Player.Renderer.World
                        = Matrix.CreateRotationY((float)sceneGame.Player.Direction)
                        * Matrix.CreateTranslation(sceneGame.Player.Position + sceneGame.Player.Move);
                    this.sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
                    this.sceneGame.Player.Renderer.View = sceneGame.ViewMatrix;
                    this.sceneGame.Player.Renderer.Draw(sceneGame.Player.CustomAnimation);
                }
            }
        }
        /// <summary>
        /// Sprite に関する描画
        /// </summary>
        public override void DrawSprite()
        {
            // Steps 0 and 1 show only the black overlay; step 2 adds the game info under an
            // overlay already at alpha 0; from step 3 the gamer score and bonus panel takes the
            // overlay's place.
            switch (this.step)
            {
                case 0:
                case 1:
                    DrawSpriteFadeIn();
                    break;
                case 2:
                    DrawSpriteFadeIn();
                    DrawSpriteGamerInfo();
                    break;
                case 3:
                case 4:
                    DrawSpriteGamerScoreBonus();
                    DrawSpriteGamerInfo();
                    break;
            }
        }
        /// <summary>
        /// フェードイン用 Sprite の描画
        /// </summary>
        private void DrawSpriteFadeIn()
        {
            Viewport viewport = this.sceneManager.GraphicsDevice.Viewport;
            Rectangle titleRect = new Rectangle(0, 0,
                viewport.Width, viewport.Height);
            // The overlay's alpha follows sceneGame.FadeAlpha, so 1.0 is fully black and 0 lets
            // the 3D scene show through.
            this.sceneManager.SpriteBatch.Draw(
                this.sceneManager.FadeTextureBlack,
                titleRect,
                new Color(0.0f, 0.0f, 0.0f, this.sceneGame.FadeAlpha));

        }
        /// <summary>
        /// ゲームスコア Sprite の描画
        /// </summary>
        private void DrawSpriteGamerScoreBonus()
        {
            // Shows the two strings built in step 0; DrawSprite only calls this from step 3 on,
            // after they are set.
            this.sceneGame.GameSprite.DrawGamerScoreBonus(
                this.sceneManager.SpriteBatch,
                this.gamerScore,
                this.bonusTime);
        }
        /// <summary>
        /// ゲーム情報 Sprite の描画
        /// </summary>
        private void DrawSpriteGamerInfo()
        {
            this.sceneGame.GameSprite.DrawGameInfo(
                this.sceneManager.SpriteBatch,
                this.sceneGame.TotalGameTime,
                this.sceneGame.TotalGameTime,
                this.sceneGame.Score);
        }
        #endregion
    }
}
