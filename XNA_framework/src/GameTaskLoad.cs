/*
 * Runs loading as a three-step state machine keyed on loadThreadState. On the first Update it
 * starts a background thread that builds the map, the extras, the player, the camera and the view
 * matrix. While that runs, the game loop only steps the loading sprite about every half second.
 * The background work ends by moving the state to 2, either directly or from the avatar callback.
 * The next Update then moves the scene to the GamerScoreBonus task and starts the Time_Limit
 * sound. The state field is shared between the game thread and the loader, which is why it is
 * volatile.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Sound;

namespace XNA_framework
{
    /// <summary>
    /// ロード中の処理
    /// </summary>
    class GameTaskLoad : GameTask
    {
        /// <summary>
        /// 0 = loader not started, 1 = loading, 2 = finished; any other value makes Update do
        /// nothing. Update only moves it from 0 to 1, and the loader thread or the avatar callback
        /// moves it from 1 to 2.
        /// </summary>
        private volatile short loadThreadState;      // ロードの状態
        /// <summary>
        /// Game time in seconds at the last loading-animation step, used by Loading to pace steps
        /// to game time rather than to frame count.
        /// </summary>
        private double prevTotalSeconds;    // フレームのローディングの状態ので使用

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GameTaskLoad(SceneManager sceneManager, SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;
            loadThreadState = 0;

            // Seeded here so the first animation step comes half a second after construction, not
            // on the first loading frame.
            prevTotalSeconds = sceneManager.GameTime.TotalGameTime.TotalSeconds;
        }

        /// <summary>
        /// ロードのフレーム単位での処理
        /// </summary>
        public override void Update()
        {
            // The loader writes this field on another thread, so a single frame may pass through
            // case 1 more than once before case 2 is seen.
            switch (loadThreadState)
            {
                case 0:
                    LoadStart();
                    break;
                case 1:
                    Loading();
                    break;
                case 2:
                    LoadComplete();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// ロードが始まる
        /// </summary>
        private void LoadStart()
        {
            // スレッド生成
            // The thread is not joined. Completion is signalled only through loadThreadState.
            new Thread(LoadData).Start();

            // ロード状況を進める
            loadThreadState++;
        }

        /// <summary>
        /// ロード中
        /// </summary>
        private void Loading()
        {
            TimeSpan gameTime = sceneGame.SceneManager.GameTime.TotalGameTime;

            // A step happens only once more than 0.5 s have passed. For example, with
            // prevTotalSeconds at 10.0, frames at 10.3 and 10.5 do nothing, a frame at 10.52 steps
            // the sprite, and the next step waits until after about 11.02.
            if (gameTime.TotalSeconds > prevTotalSeconds + 0.5)
            {
                prevTotalSeconds = sceneManager.GameTime.TotalGameTime.TotalSeconds;

                sceneGame.GameSprite.UpdateLoading();
            }
        }

        /// <summary>
        /// ロード完了
        /// </summary>
        private void LoadComplete()
        {
            // Runs on the game thread once the loader has reported completion, so everything
            // LoadData built is in place before the task number changes.
            sceneGame.GameSprite.InitLoadingWidth();

            // ゲームにタスクを変更
            sceneGame.TaskNumber = SceneGame.GameTaskNumber.GamerScoreBonus;

            // BGM再生
            sceneManager.SoundManager.Play(sceneManager.soundName[(int)SoundManager.SoundNumber.Time_Limit]);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public override void Draw()
        {
            // 背景を黒く
            sceneManager.GraphicsDevice.Clear(Color.Black);
        }

        /// <summary>
        /// スプライトの描画
        /// </summary>
        public override void DrawSprite()
        {
            // Drawn in every state, including before the loader thread starts and after loading
            // has finished.
            sceneGame.GameSprite.DrawLoading(sceneManager.SpriteBatch);
        }

        #region ロードについて
        /// <summary>
        /// ロード中に実行する処理
        /// </summary>
        private void LoadData()
        {
            // 別のスレッドを使用
            // Pins the loader to hardware thread 4 so it runs on a different core from the game
            // loop. SetProcessorAffinity exists only on Xbox 360.
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            #region マップと人の初期化とロード

            #region マップ
            // CreateMap has to come before LoadContent, because LoadContent builds each floor's
            // world translation from the tile positions that CreateMap assigns.
            sceneGame.MapManager.CreateMap();
            sceneGame.MapManager.LoadContent(
                sceneGame.ContentManager, 
                sceneGame.ProjectionMatrix
                );
            #endregion

            #region 追加する人たち
            sceneGame.ExtraManager.LoadContent();

            // GetExtraPositions writes slots 0 to 23, so ExtraMax has to be at least 24 or that
            // call throws.
            Vector3[] extraPositions = new Vector3[sceneGame.ExtraManager.ExtraMax];
            sceneGame.MapManager.GetExtraPositions(ref extraPositions);

            Random slightlyRandom = 
                new Random((int)sceneManager.GameTime.TotalGameTime.TotalMilliseconds);

            for (int i = 0; i < sceneGame.ExtraManager.ExtraMax; i++)
            {
                // Next(628) returns 0 to 627, so the facing is 0.00 to 6.27 radians, just under a
                // full turn. A draw of 314 gives 3.14.
                double direction = slightlyRandom.Next(628) / 100.0;

                // A zero move makes GetIndexNumber return the grid tile the spawn point itself
                // lies in.
                sceneGame.ExtraManager.InitializeExtra(
                    i, 
                    extraPositions[i], 
                    direction,
                    sceneGame.MapManager.GetIndexNumber(extraPositions[i], Vector3.Zero),
                    sceneGame.ProjectionMatrix
                    );
            }
            #endregion

            #region プレイヤー
            // The player is loaded and placed before the camera is set up, because
            // Camera.Calculate reads Player.Position.
            sceneGame.Player.LoadContent(sceneGame.ContentManager);

            // プレイヤーの初期化
            sceneGame.Player.Initialize(
                sceneGame.MapManager.StartPosition,
                sceneGame.MapManager.StartDirection,
                sceneGame.MapManager.StartIndex
                );

            #region カメラ初期化
            // カメラ
            sceneGame.Camera = new Camera(Vector3.Up,
                                          Vector3.Up,
                                          new Vector3Double(0,
                                              sceneGame.MapManager.StartDirection,
                                              0));

            // カメラの位置を計算
            sceneGame.Camera.Calculate(sceneGame.Player.Position,
                                       sceneGame.Player.CameraPosRotateY);

            // ビュー変換行列
            sceneGame.ViewMatrix = Matrix.CreateLookAt(sceneGame.Camera.Position,
                                                        sceneGame.Camera.Target,
                                                        Vector3.Up);
            #endregion

            // プレイヤーのアバター設定
            if (sceneManager.GamerTagManager.GamerInfo.Gamer != null)
            {
                // In this branch the loader thread returns without advancing the state, so loading
                // finishes only when LoadPlayerAvatar runs.
                AvatarDescription.BeginGetFromGamer(
                    sceneManager.GamerTagManager.GamerInfo.Gamer,
                    new AsyncCallback(LoadPlayerAvatar),
                    null
                );
            }
            else
            {
                // With no signed-in gamer, a random avatar is used and loading completes on this
                // thread.
                sceneGame.Player.SetAvatar(AvatarDescription.CreateRandom());

                loadThreadState++;
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// 非同期でのロード
        /// </summary>
        private void LoadPlayerAvatar(IAsyncResult result)
        {
            // A null or invalid avatar is replaced with a random one, so SetAvatar always receives
            // a description.
            AvatarDescription ad = AvatarDescription.EndGetFromGamer(result);

            if (ad == null || !ad.IsValid)
            {
                ad = AvatarDescription.CreateRandom();
            }

            sceneGame.Player.SetAvatar(ad);

            // This runs on the thread that invokes the callback, not on the game thread. It moves
            // the state from 1 to 2.
            loadThreadState++;
        }
        #endregion
    }
}
