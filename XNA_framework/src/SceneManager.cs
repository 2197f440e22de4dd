/*
 * Runs one scene at a time as a drawable game component and loads the next scene on a background
 * thread. Each Update refreshes four InputInfo objects and calls the current scene's Calculate. A
 * returned SceneNumber other than Continue or EndScene starts SetNextScene, which builds,
 * initializes and loads the matching scene and then sets threadEndFlag. The swap happens only on a
 * frame where the scene returns EndScene after that flag is set, and a null next scene exits the
 * game instead. Scenes reach the shared sprite batch, black fade target, sound manager, gamer tag
 * manager and save manager through the properties here.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using System.Globalization;
using Sound;


namespace XNA_framework
{
    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    class SceneManager : DrawableGameComponent
    {
        /// <summary>
        /// 次に実行するシーンの番号
        /// </summary>
        SceneNumber nextSceneNumber;
        
        /// <summary>
        /// スプライト
        /// </summary>
        SpriteBatch spriteBatch;
        
        /// <summary>
        /// 音楽管理クラス
        /// </summary>
        SoundManager soundManager;

        /// <summary>
        /// 効果音の音声ファイルの名前
        /// </summary>
        public string[] soundName = 
        {
            "cursor2",
            "asioto",
            "theme_park",
            "fanfare1"
        };

        /// <summary>
        /// 現在のシーン
        /// </summary>
        Scene now;
        
        /// <summary>
        /// 次のシーン
        /// </summary>
        Scene next;
        
        /// <summary>
        /// 遷移元のシーン
        /// </summary>
        Scene old;
        
        /// <summary>
        /// 次のシーンを読み込んだかどうか
        /// true:読み込んだ
        /// </summary>
        volatile bool threadEndFlag;

        /// <summary>
        /// フェード用テクスチャ
        /// </summary>
        RenderTarget2D fadeTextureBlack;

        /// <summary>
        /// 入力関連の情報
        /// </summary>
        InputInfo[] inputInfo;

        /// <summary>
        /// ゲーマータグの管理クラス
        /// </summary>
        GamerTagManager gamerTagManager;

        /// <summary>
        /// ゲームデータの管理クラス
        /// </summary>
        SaveDataManager saveDataManager;

        /// <summary>
        /// ゲーム時間
        /// </summary>
        GameTime gameTime;

        /// <summary>
        /// 日本語版かどうか
        /// </summary>
        bool isJapanese;

        /// <summary>
        /// 音楽管理クラスプロパティの取得
        /// </summary>
        public SoundManager SoundManager
        {
            get { return soundManager; }
        }

        /// <summary>
        /// スプライトプロパティの取得
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /// <summary>
        /// フェード用テクスチャプロパティの取得
        /// </summary>
        public RenderTarget2D FadeTextureBlack
        {
            get { return fadeTextureBlack; }
        }

        /// <summary>
        /// 現在のシーンプロパティの取得
        /// </summary>
        public Scene Now
        {
            get { return now; }
        }

        /// <summary>
        /// ゲーマータグの管理クラスプロパティの取得
        /// </summary>
        public GamerTagManager GamerTagManager
        {
            get { return gamerTagManager; }
        }

        /// <summary>
        /// ゲームデータの管理クラスプロパティの取得
        /// </summary>
        public SaveDataManager SaveDataManager
        {
            get { return saveDataManager; }
        }

        /// <summary>
        /// ゲーム時間プロパティの取得
        /// </summary>
        public GameTime GameTime
        {
            get { return gameTime; }
        }

        /// <summary>
        /// 日本語版かどうかプロパティの取得
        /// </summary>
        public bool IsJapanese
        {
            get { return isJapanese; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="game">ゲーム</param>
        public SceneManager(Game game)
            : base(game)
        {
            now = null;
            next = null;
            threadEndFlag = false;
            // Continue here means no transition is pending; SetNextScene resets it to this value
            // after loading.
            nextSceneNumber = SceneNumber.Continue;

            string country = CultureInfo.CurrentCulture.Name; // 国の名前 ja-JP 日本語｜en-US アメリカ英語
            // Only the exact culture name ja-JP counts as Japanese; any other name gives false.
            isJapanese = country == "ja-JP";
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // The base call runs LoadContent, so the sprite batch and sound manager exist before
            // the first scene loads. The gamer tag and save managers are created only at the end
            // of this method, so that scene cannot use them in its own Initialize or LoadContent.
            base.Initialize();

            // フェード用テクスチャの作成
            fadeTextureBlack =
              new RenderTarget2D(this.GraphicsDevice,
                                 this.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                 this.GraphicsDevice.PresentationParameters.BackBufferHeight);
            // Clearing the target once fills it with black, and switching back to null restores
            // the back buffer for normal drawing.
            this.GraphicsDevice.SetRenderTarget(fadeTextureBlack);
            this.GraphicsDevice.Clear(Color.Black);
            this.GraphicsDevice.SetRenderTarget(null);

            // 遷移中はなにもできない致命的な欠点があったので遷移途中からの参加
            now = new SceneCheckTrial();
            // Unlike later scenes, the first scene is loaded on this thread, and it needs its
            // SceneManager set before Initialize.
            now.SceneManager = this;
            now.Initialize();
            now.LoadContent();

            // There is one entry for each controller slot from 0 to 3. GetInputInfo(short) indexes
            // this array directly, so any other value throws.
            inputInfo =
                new InputInfo[]
                {
                    new InputInfo(0),
                    new InputInfo(1),
                    new InputInfo(2),
                    new InputInfo(3),
                };

            gamerTagManager = new GamerTagManager();
            saveDataManager = new SaveDataManager();
        }

        /// <summary>
        /// 読み込み処理
        /// </summary>
        protected override void LoadContent()
        {
            // スプライトの読み込み
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The sound project path is built from the content root, so it follows any change made
            // to RootDirectory before this runs.
            soundManager =
                new SoundManager(Game.Content.RootDirectory + @"\Sound",
                                 @"detect_game.xgs");
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        protected override void UnloadContent()
        {
            //もしspriteBatchが空でなかったら
            if (spriteBatch != null)
            {
                //spriteBatchを解放
                spriteBatch.Dispose();
                spriteBatch = null;
            }

            if (fadeTextureBlack != null)
            {
                fadeTextureBlack.Dispose();
                fadeTextureBlack = null;
            }

            // 音楽関連の解放
            if (soundManager != null)
            {
                soundManager.Dispose();
            }

            // シーンで読み込んだものを解放
            if (Game.Content != null)
            {
                // Unload disposes every asset loaded through the game's ContentManager, not just
                // this component's assets.
                Game.Content.Unload();
            }
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gameTime">ゲーム時間</param>
        public override void Update(GameTime gameTime)
        {
            SceneNumber sceneNumber = SceneNumber.Continue;
            this.gameTime = gameTime;  // ゲーム時間をもらう

            // Input is refreshed before Calculate, so the scene sees this frame's state.
            UpdateInput();             // 入力デバイスの状態更新
            sceneNumber = now.Calculate(); // 更新

            switch (sceneNumber)
            {
                case SceneNumber.Continue:
                    break;

                case SceneNumber.EndScene:
                    break;

                default:
                    // 次のシーンを別のスレッドから見つける
                    nextSceneNumber = sceneNumber;
                    // The thread reads nextSceneNumber, so the value is stored before Start. The
                    // current scene keeps updating and drawing while the next one loads.
                    new Thread(SetNextScene).Start();
                    break;
            }

            // 次シーンに移行する
            if (threadEndFlag && sceneNumber == SceneNumber.EndScene)
            {
                // A null next scene means Exit was requested. Game.Exit only ends the game after
                // this frame, so the frame stops here and the current scene stays to the end.
                if (next == null)
                {
                    Game.Exit();
                    return;
                }

                // 次シーンに引き継ぐ
                old = now;
                // The new scene becomes current before the old one unloads, so the Draw that
                // follows in this frame uses the new scene.
                now = next;                     // フェードするシーンの更新
                old.UnloadContent();      // UnloadContent
                old = null;
                next = null;
                // Cleared so that the next transition waits for a new load to finish.
                threadEndFlag = false;
            }
        }

        /// <summary>
        /// 入力デバイスの状態更新
        /// </summary>
        void UpdateInput()
        {
            // All four entries are updated every frame, so any player's entry is current when a
            // scene reads it.
            inputInfo[0].Update();
            inputInfo[1].Update();
            inputInfo[2].Update();
            inputInfo[3].Update();
        }


        /// <summary>
        /// プレイヤーの情報を得る
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>入力関係の情報</returns>
        public InputInfo GetInputInfo(short index)
        {
            return inputInfo[index];
        }

        /// <summary>
        /// プレイヤーの情報を得る
        /// </summary>
        /// <param name="index">PlayerIndex</param>
        /// <returns>入力関係の情報</returns>
        public InputInfo GetInputInfo(PlayerIndex index)
        {
            // A linear search over the four entries. If entries share an index the last match
            // wins, and an index with no match returns null.
            InputInfo inputInfo = null;
            foreach (InputInfo info in this.inputInfo)
            {
                if (info.PlayerIndex == index)
                {
                    inputInfo = info;
                }
            }

            return inputInfo;
        }

        /// <summary>
        /// 描画処理
        /// </summary>
        /// <param name="gameTime">ゲーム時間</param>
        public override void Draw(GameTime gameTime)
        {
            // シーンの描画
            now.Draw();

            // スプライトの描画
            spriteBatch.Begin();
            // Scenes draw their sprites inside a batch already begun here, after the 3D pass, so
            // the sprites appear over the scene.
            now.DrawSprite();
            spriteBatch.End();
        }


        /// <summary>
        /// 次のシーンを探す
        /// </summary>
        void SetNextScene()
        {
            // スレッドを回すプロセッサの指定
            Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });

            // Runs on the worker thread started from Update.
            switch (nextSceneNumber)
            {
                case SceneNumber.Title:
                    next = new SceneTitle();
                    break;

                case SceneNumber.Game:
                    next = new SceneGame();
                    break;

                case SceneNumber.SignInStatusChanged:
                    next = new SceneErrorMessage();
                    break;

                case SceneNumber.Exit:
                    // A null next scene tells Update to exit the game.
                    next = null;
                    break;

                case SceneNumber.Continue:
                default:
                    // Returns without setting threadEndFlag, so no transition takes place.
                    return;
            }

            if (next != null)
            {
                // The scene is initialized and loaded on this worker thread while the current
                // scene keeps running.
                next.SceneManager = this;
                next.Initialize();
                next.LoadContent();
            }

            // 初期化
            nextSceneNumber = SceneNumber.Continue;
            // Set last, after the new scene is fully loaded. The field is volatile, so Update on
            // the main thread sees the write.
            threadEndFlag = true;
        }
    }
}
