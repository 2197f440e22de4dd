/*
 * Runs the in-game scene as a switch between task objects. Initialize creates one task per phase
 * plus the shared managers and starts with the load task. Each Calculate runs the current task's
 * Update, then acts on taskNumber, which tasks set to request the next phase. Draw and DrawSprite
 * forward to the current task. The scene also owns the state the tasks share: player, extras,
 * camera, view and projection matrices, target window and its index list, fade alpha, time, score
 * and a blink counter.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sound;

namespace XNA_framework
{
    // ゲーム中シーンクラス
    class SceneGame : Scene
    {
        public enum GameTaskNumber: int
        {
            /// <summary>
            /// Continue (0) means no switch is pending; Calculate resets taskNumber to it after
            /// most switches.
            /// </summary>
            Exit = -1,                  // 描画処理だけしない
            Continue = 0,               // 継続
            Load = 1,                   // ロード
            GamerScoreBonus = 2,        // ゲーマースコアボーナス
            TargetSetting = 3,          // ターゲット設定
            Detect = 4,                 // 探す
            Contact = 5,                // 接触
            TimeUp = 6,                 // タイムアップ
            EndGame = 7,                // ゲーム終了
        }

        // 1フレームの時間（タイマー刻み）
        public long OneFrame { get { return 166667L; } }
        /// <summary>
        /// Minutes placed on the clock by Initialize.
        /// </summary>
        private const int TOTAL_GAME_TIME_MAX = 5;  // 5分
        /// <summary>
        /// Count that FrameCountForAnimation must pass before it toggles live.
        /// </summary>
        private const short ONE_SECOND = 60;

        // コンテンツマネージャ
        ContentManager contentManager;
		
        // フェード用
        float fadeAlpha;

        // スレッド終了フラグ
        bool threadEndFlag;

        // ゲームタスク番号
        GameTaskNumber taskNumber;

        // ゲームタスク
        GameTask gameTask;
        /// <summary>
        /// One instance per phase, reused each time that phase is entered.
        /// </summary>
        GameTaskLoad gameTaskLoad;
        GameTaskGamerScoreBonus gameTaskGamerScoreBonus;
        GameTaskTargetSetting gameTaskTargetSetting;
        GameTaskDetect gameTaskDetect;
        GameTaskContact gameTaskContact;
        GameTaskTimeUp gameTaskTimeUp;
        GameTaskEndGame gameTaskEndGame;

        // ゲームスプライト
        GameSprite gameSprite;

        // プレイヤー
        Player player;
        // 追加キャラクターマネージャ
        ExtraManager extraManager;

        // ビューマトリックス
        Matrix viewMatrix;
        // プロジェクションマトリックス
        Matrix projectionMatrix;

        // カメラ
        Camera camera;
        // ライト
        Light light;

		// マップマネージャ
		MapManager mapManager;
			
        // 顔が映っているターゲットのウィンドウ
        TargetWindow targetWindow;
        // ウィンドウに表示する敵キャラクターのリスト
        List<int> targetWindowExtraList;

        // プロパティ
        public Microsoft.Xna.Framework.Content.ContentManager ContentManager
        {
            get { return contentManager; }
            set { contentManager = value; }
        }
        public bool ThreadEndFlag
        {
            get { return threadEndFlag; }
            set { threadEndFlag = value; }
        }
        public float FadeAlpha {
            get { return fadeAlpha; }
            set { fadeAlpha = value; }
        }
        public GameTaskNumber TaskNumber {
            get { return taskNumber; }
            set { taskNumber = value; }
        }
        public GameSprite GameSprite {
            get { return gameSprite; }
        }
        public Player Player {
            get { return player; }
            set { player = value; }
        }
        public ExtraManager ExtraManager {
            get { return extraManager; }
        }
        public Matrix ViewMatrix {
            get { return viewMatrix; }
            set { viewMatrix = value; }
        }
        public Matrix ProjectionMatrix {
            get { return projectionMatrix; }
        }
        public Camera Camera {
            get { return camera; }
            set { camera = value; }
        }
		public MapManager MapManager {
			get { return mapManager; }
		}
        public TargetWindow TargetWindow {
            get {return targetWindow; }
        }
        public List<int> TargetWindowExtraList {
            get { return targetWindowExtraList; }
        }
        // ゲーム開始から経過した時間
        public TimeSpan TotalGameTime {
            get { return totalGameTime; }
            set { totalGameTime = value; }
        }
        public int Score {
            get { return score; }
            set { score = value; }
        }
        public short Live {
            get { return live; }
        }

        // トータル実行時間
        TimeSpan totalGameTime;
        // スコア
        int score;
        // フレームカウント（120で点滅）
        short frameCount;
        // ターゲットのウィンドウの生存数
        short live;

        /// <summary>
        /// The player is created here and survives Initialize; the tasks, managers and target
        /// window are created in Initialize.
        /// </summary>
        public SceneGame()
        {
            sceneName = "SceneGame";

            player = new Player();

            targetWindowExtraList = new List<int>();
            
            // Starts fully opaque; GameTaskTimeUp resets it to 0 before its fade.
            fadeAlpha = 1;
        }
        // 初期化
        public override void Initialize()
        {
            // Needs sceneManager already set, since the tasks, target window, sprite and
            // projection read its graphics device.
            taskNumber = GameTaskNumber.Continue;

            // ゲーム中のタスクの作成
            gameTaskLoad = new GameTaskLoad(sceneManager, this);
            gameTaskGamerScoreBonus = new GameTaskGamerScoreBonus( sceneManager, this );
            gameTaskTargetSetting = new GameTaskTargetSetting(sceneManager, this);
            gameTaskDetect = new GameTaskDetect(sceneManager, this);
            gameTaskContact = new GameTaskContact(sceneManager, this);
            gameTaskTimeUp = new GameTaskTimeUp(sceneManager, this);
            gameTaskEndGame = new GameTaskEndGame(sceneManager, this);

            // 現在のゲームタスクをローディングに設定
            gameTask = gameTaskLoad;

            // 追加キャラクターマネージャの作成
            extraManager = new ExtraManager();
			// マップマネージャの作成
			mapManager = new MapManager();

			// ターゲットのウィンドウ
			targetWindow = new TargetWindow(sceneManager.GraphicsDevice);

            // ゲームスプライトの作成
            gameSprite = new GameSprite(sceneManager.GraphicsDevice.Viewport.TitleSafeArea);

            // プロジェクションマトリックス
            GraphicsDevice device = sceneManager.GraphicsDevice;
            // 45° field of view with the viewport's aspect ratio, for example 1280 × 720 gives
            // 1.778. Anything nearer than 0.1 or beyond 42.5 units is clipped, and frustums built
            // from this matrix cull by the same range.
            float fieldOfView = MathHelper.ToRadians(45.0f);
            float aspectRatio = (float)device.Viewport.Width / device.Viewport.Height;
            float nearPlaneDistance = 0.1f;
            float farPlaneDistance = 42.5f;
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance);

            // ライト
            BasicEffect basicEffect = new BasicEffect(device);
            // A throwaway BasicEffect supplies the default first directional light's colours and
            // direction for Light and is disposed at once.
            basicEffect.EnableDefaultLighting();
            light = new Light( basicEffect.DirectionalLight0.DiffuseColor,
                basicEffect.DirectionalLight0.SpecularColor,
                basicEffect.DirectionalLight0.Direction );
            basicEffect.Dispose();

            // ゲーム開始から経過した時間
            totalGameTime = new TimeSpan(0, TOTAL_GAME_TIME_MAX, 0);
            // スコア
            score = 0;
            // フレームカウント
            frameCount = 0;
            // ターゲットのウィンドウ生存数
            live = 0;
        }
        // コンテンツの読み込み
        public override void LoadContent()
        {
            // Created on the first load and reused afterwards; UnloadContent frees everything it
            // loaded.
            if ( contentManager == null ) {
                contentManager = new ContentManager( sceneManager.Game.Services, "Content" );
            }

            // スプライトのテクスチャ
            gameSprite.Texture01 = contentManager.Load<Texture2D>("Graphics\\GameTexture01");
            // gameSprite is created in Initialize, so Initialize must run first.
            gameSprite.Texture02 = contentManager.Load<Texture2D>("Graphics\\GameTexture02");
        }
        // コンテンツのクリア
        public override void UnloadContent() {
            // サウンド
            sceneManager.SoundManager.Stop(sceneManager.soundName[(int)SoundManager.SoundNumber.Time_Limit]);
            // コンテンツ空間の開放
            if ( contentManager != null ) {
                // The null checks cover a scene that is unloaded before Initialize or LoadContent
                // ran.
                contentManager.Unload();
            }
            if ( player != null ) {
                player.UnloadContent();
            }
            if ( extraManager != null ) {
                extraManager.UnloadContent();
            }
            if ( targetWindow != null ) {
                targetWindow.UnloadContent();
            }
            
        }
        // 計算の更新
        public override SceneNumber Calculate()
        {
            // 前クラスの計算
            SceneNumber sceneNumber = base.Calculate();

            // 継続
            if ( sceneNumber == SceneNumber.Continue ) {
                // タスクの実行
                gameTask.Update();

                // タスクの切り替え
                switch ( taskNumber ) {
                // Every case runs right after the current task's Update in the same frame. A task
                // that sets taskNumber is therefore replaced before the next Update, and the new
                // task's Initialize runs first. The score-bonus task is not initialized here.
                case GameTaskNumber.GamerScoreBonus:
                    gameTask = gameTaskGamerScoreBonus;
                    taskNumber = GameTaskNumber.Continue;
                    break;
                case GameTaskNumber.TargetSetting:
                    gameTask = gameTaskTargetSetting;
                    gameTask.Initialize();
                    taskNumber = GameTaskNumber.Continue;
                    break;
                case GameTaskNumber.Detect:
                    gameTask = gameTaskDetect;
                    gameTask.Initialize();
                    taskNumber = GameTaskNumber.Continue;
                    break;
                case GameTaskNumber.Contact:
                    gameTask = gameTaskContact;
                    gameTask.Initialize();
                    taskNumber = GameTaskNumber.Continue;
                    break;
                case GameTaskNumber.TimeUp:
                    gameTask = gameTaskTimeUp;
                    gameTask.Initialize();
                    taskNumber = GameTaskNumber.Continue;
                    break;
                case GameTaskNumber.EndGame:
                    gameTask = gameTaskEndGame;
                    // Exit stays in taskNumber, so any later Calculate that gets Continue from the
                    // base class reports EndScene; this frame returns Title.
                    taskNumber = GameTaskNumber.Exit;
                    sceneNumber = SceneNumber.Title;
                    break;
                case GameTaskNumber.Exit:
                    sceneNumber = SceneNumber.EndScene;
                    break;
                }
            }
            // Returns the base result unless EndGame or Exit replaced it.
            return sceneNumber;
        }
        // フレームカウントの処理
        public void FrameCountForAnimation() {
            // live flips between 0 and 1 once frameCount passes 60. The 61st call resets the count
            // and flips it, so each flip takes 61 calls.
            ++frameCount;
            if ( frameCount > ONE_SECOND ) {
                frameCount = 0;
                ++live;
                if ( live > 1 ) {
                    live = 0;
                }
            }
        }
        // 描画
        public override void Draw( )
        {
            // 現在のタスクの処理
            gameTask.Draw();
        }
        // スプライトの描画
        public override void DrawSprite( )
        {
            // 現在のタスクの処理
            gameTask.DrawSprite();
        }

		// あたり判定用境界線
		private void CreateBoundingBox(ModelMeshPart meshPart, out Vector3 min, out Vector3 max)
		{
			// Both corners start at zero, so the returned box always contains the origin, even if
			// every vertex lies to one side.
			min = Vector3.Zero;
			max = Vector3.Zero;
			// 頂点の数だけバッファが必要
			VertexPositionNormalTexture[] data = 
				new VertexPositionNormalTexture[meshPart.VertexBuffer.VertexCount];
			// Reads every vertex in the part's buffer (VertexCount), not only the range this part
			// draws, and expects the buffer to hold VertexPositionNormalTexture data.
			meshPart.VertexBuffer.GetData<VertexPositionNormalTexture>(data);
			foreach (VertexPositionNormalTexture p in data)
			{
				// Because both corners start at zero, a value below min cannot also be above max,
				// so the else-if loses no update.
				if( p.Position.X < min.X )
					min.X = p.Position.X;
				else if( p.Position.X > max.X )
					max.X = p.Position.X;
				
				if( p.Position.Y < min.Y )
					min.Y = p.Position.Y;
				else if( p.Position.Y > max.Y )
					max.Y = p.Position.Y;
				
				if( p.Position.Z < min.Z )
					min.Z = p.Position.Z;
				else if( p.Position.Z > max.Z )
					max.Z = p.Position.Z;
			}
		}
    }
}
