/*
 * Runs the title screen as a per-frame state machine kept in titleStatus: fade-in, the
 * press-button prompt, sign-in, storage selection and save loading, then a three-item menu, the
 * how-to overlay and fade-out. Calculate dispatches to one Calc method per state; each one moves
 * titleStatus forward and returns the SceneNumber given to the scene manager. Sign-in and storage
 * go through the shared GamerTagManager and SaveDataManager, which are polled each frame until
 * they report completion. DrawSprite reads the same fields, and a cursor of -1 hides the menu,
 * logo and high score until the menu state begins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework.Audio;

namespace XNA_framework
{
    class SceneTitle : Scene
    {
        /// <summary>サインイン タイトル選択</summary>
        private const int SELECT_SIGN_IN_TAG = 1;
        /// <summary>セーブデータストレージ タイトル選択</summary>
        private const int SELECT_STORAGE_DEVICE = 2;
        /// <summary>frame of second</summary>
        private const int FRAME_OF_SECOND = 60;
        /// <summary>Draw press message frame</summary>
        private const int FRAME_OF_DRAW_PRESS_MESSAGE = 42;
        /// <summary>Fade In/Out の速さ</summary>
        private const byte VALUE_OF_FADE_IN = 8 ;

        /// <summary>タイトル画面の現在状態 0:Fade In , 1:Press Button , 2:サインイン待ち , 3:ストレージ選択待ち , 4:ロード待ち , 5:メニュー選択 , 6:遊び方 , 7:Fade Out , 8:Wait </summary>
        private int titleStatus;
        /// <summary>ContentManager</summary>
        private ContentManager contentManager;
        /// <summary>タイトル画面背景</summary>
        private Texture2D titleBack;
        /// <summary>タイトル画面用</summary>
        private Texture2D titleTexture01;
        /// <summary>やり方</summary>
        private Texture2D texHowToPlay;
        /// <summary>タイトル画面絵の大きさ</summary>
        private Rectangle[] titleTextureGraphicData;
        /// <summary>タイトル画面絵の描画位置</summary>
        private Vector2[] titleTextureGraphicPos;
        /// <summary>Fade In/Outの濃さ(1.0f=真っ黒, 0.0f= 見えない)</summary>
        private float fadeAlpha;
        /// <summary>Press Button の 文字が点滅する間隔計測用フレーム数</summary>
        private int pressMessageFrameCount;
        /// <summary>カーソル位置</summary>
        private int cursor;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SceneTitle()
        {
            this.sceneName = typeof(SceneTitle).Name;
            // Starts fully black so CalcFadeIn fades the title in.
            this.fadeAlpha = 1.0f;
            // Starting at FRAME_OF_SECOND hides the blinking prompt during the fade; the first
            // CalcPressButton call wraps it to 0.
            this.pressMessageFrameCount = FRAME_OF_SECOND;
            this.titleStatus = 0;
            // -1 means the menu is not open yet; DrawSprite skips the logo, cursor and high score
            // until a Calc method sets it to 0.
            this.cursor = -1;

            // Index 0 is the press prompt, 1 the logo, 2 the menu cursor, 3 the digit strip and 4
            // the high-score label; each Rectangle is a source area on TitleTexture01, and the
            // Vector2 at the same index is its screen position.
            this.titleTextureGraphicData = new Rectangle[6];
            this.titleTextureGraphicPos = new Vector2[6];
        }
        /// <summary>
        /// タイトル画面に必要なファイルのロード
        /// </summary>
        public override void LoadContent()
        {
            // コンテントマネージャがまだ作成前なら作成する
            if (this.contentManager == null)
                this.contentManager = new ContentManager(this.sceneManager.Game.Services, "Content");

            // タイトル画面背景のロード
            this.titleBack = this.contentManager.Load<Texture2D>("Graphics\\TitleBack");

            // タイトル画面用素材読み込み
            this.titleTexture01 = this.contentManager.Load<Texture2D>("Graphics\\TitleTexture01");

            // やり方読み込み
            this.texHowToPlay = this.contentManager.Load<Texture2D>("Graphics\\HowToPlay");

            // Press Button 切り出し位置
            this.titleTextureGraphicData[0].X = 0;
            this.titleTextureGraphicData[0].Y = 144;
            this.titleTextureGraphicData[0].Width = 304 ;
            this.titleTextureGraphicData[0].Height = 48;
            // 表示位置
            this.titleTextureGraphicPos[0].X = (sceneManager.GraphicsDevice.Viewport.Width - this.titleTextureGraphicData[0].Width) / 2 ;
            this.titleTextureGraphicPos[0].Y = (sceneManager.GraphicsDevice.Viewport.Height / 2) + this.titleTextureGraphicData[0].Height ;

            // ゲームロゴ切り出し位置
            this.titleTextureGraphicData[1].X = 0;
            this.titleTextureGraphicData[1].Y = 0;
            this.titleTextureGraphicData[1].Width = 304 ;
            this.titleTextureGraphicData[1].Height = 144 ;
            // 表示位置（中央）
            this.titleTextureGraphicPos[1].X = (sceneManager.GraphicsDevice.Viewport.Width - this.titleTextureGraphicData[1].Width) / 2 ;
            this.titleTextureGraphicPos[1].Y = (sceneManager.GraphicsDevice.Viewport.Height / 2) ;
            // メニューカーソル切り出し位置
            this.titleTextureGraphicData[2].X = 232 ;
            this.titleTextureGraphicData[2].Y = 192 ;
            this.titleTextureGraphicData[2].Width = 48 ;
            this.titleTextureGraphicData[2].Height = 48 ;
            // メニューカーソル表示位置（左）
            this.titleTextureGraphicPos[2].X = this.titleTextureGraphicPos[1].X - this.titleTextureGraphicData[2].Width ;
            this.titleTextureGraphicPos[2].Y = this.titleTextureGraphicPos[1].Y ;

            // 数値「～」切り出し位置
            this.titleTextureGraphicData[3].X = 0;
            // Digit glyphs are 24 wide and lie side by side from X 0, so digit d is cut from X =
            // 24 times d.
            this.titleTextureGraphicData[3].Y = 240;
            this.titleTextureGraphicData[3].Width = 24;
            this.titleTextureGraphicData[3].Height = 48;

            // 数値:HISCORE.論理画面右端に合わせて表示するのでタイトルベース座標を求める
            this.titleTextureGraphicData[4].X = 0;
            this.titleTextureGraphicData[4].Y = 192;
            this.titleTextureGraphicData[4].Width = 232;
            this.titleTextureGraphicData[4].Height = 48;
            // Right-aligns the label plus one digit width to the right edge of the display's title
            // safe area: with a safe area starting at 64 and 1152 wide, X = 1216 - 256 = 960.
            this.titleTextureGraphicPos[4].X =
                this.sceneManager.GraphicsDevice.DisplayMode.TitleSafeArea.Width
                + this.sceneManager.GraphicsDevice.DisplayMode.TitleSafeArea.X
                - (this.titleTextureGraphicData[4].Width
                + this.titleTextureGraphicData[3].Width);
            // Half the safe area's top inset, for example 36 for an inset of 72.
            this.titleTextureGraphicPos[4].Y = this.sceneManager.GraphicsDevice.DisplayMode.TitleSafeArea.Y / 2;

            // 数値「～」表示位置
            this.titleTextureGraphicPos[3].X =
                this.sceneManager.GraphicsDevice.DisplayMode.TitleSafeArea.Width
                + this.sceneManager.GraphicsDevice.DisplayMode.TitleSafeArea.X
                - this.titleTextureGraphicData[3].Width;
            this.titleTextureGraphicPos[3].Y = this.titleTextureGraphicPos[4].Y
                + this.titleTextureGraphicData[3].Height;
        }
        /// <summary>
        /// タイトル画面に必要なファイルのアンロード
        /// </summary>
        public override void UnloadContent()
        {
            // Releases every asset this manager loaded; it relies on LoadContent having created
            // contentManager.
            this.contentManager.Unload();
        }
        #region Update and Draw
        /// <summary>
        /// 画面更新処理
        /// </summary>
        public override SceneNumber Calculate()
        {
            // ret starts as Continue, so states 0 to 4 always reach their handler.
            SceneNumber ret = SceneNumber.Continue;
            // The base scene check for sign-in changes runs only from the menu state
            // onward, so the sign-in and storage dialogs are not interrupted.
            if (this.titleStatus > 4)
            {
                ret = base.Calculate();
            }

            if (ret == SceneNumber.Continue)
            {
                // One handler runs per frame, and handlers change titleStatus themselves, so a new
                // state first runs on the next frame.
                switch (this.titleStatus)
                {
                    case 0:
                        ret = CalcFadeIn();
                        break;
                    case 1:
                        ret = CalcPressButton();
                        break;
                    case 2:
                        ret = CalcWaitForSignInProcedure();
                        break;
                    case 3:
                        ret = CalcWaitForSelectStorageDeviceProcedure();
                        break;
                    case 4:
                        ret = CalcWaitForLoadGameData();
                        break;
                    case 5:
                        ret = CalcSelectMenu();
                        break;
                    case 6:
                        ret = CalcHowToPlay();
                        break;
                    case 7:
                        ret = CalcFadeOut();
                        break;
                    case 8:
                        ret = CalcWait();
                        break;
                }
            }

            return ret;
        }
        /// <summary>
        /// Fade In の計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcFadeIn()
        {
            // fadeAlphaを0.0fになるまで下げる
            this.fadeAlpha -= 0.02f;

            // At 0.02 per frame from 1.0, the fade takes about 50 frames before the prompt state
            // starts.
            if (fadeAlpha <= 0.0f)
            {
                this.fadeAlpha = 0.0f;

                // Press Button 表示状態へ遷移
                this.titleStatus = 1;
            }

            return SceneNumber.Continue;
        }
        /// <summary>
        /// Fade Out の計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcFadeOut()
        {
            SceneNumber ret = SceneNumber.Continue;

            this.fadeAlpha += 0.02f;

            // Reaching full black returns EndScene and parks the scene in state 8, which keeps
            // returning EndScene.
            if (fadeAlpha >= 1.0f)
            {
                this.fadeAlpha = 1.0f;

                // ゲームシーン移行
                ret = SceneNumber.EndScene;

                titleStatus = 8;
            }

            return ret;
        }
        /// <summary>
        /// Press Button 表示画面の計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcPressButton()
        {
            // 0 means no pad pressed; otherwise it holds one of the SELECT_ constants.
            int status = 0;
            this.pressMessageFrameCount += 1;
            // Counts 0 to 59 and wraps; DrawSprite shows the prompt while the count is below 42,
            // so it is visible 42 of every 60 frames.
            if (this.pressMessageFrameCount >= FRAME_OF_SECOND)
            {
                // 1秒ごとにリセットする
                this.pressMessageFrameCount = 0;
            }

            // Press Button でボタンを押したらゲーマータグ選択へ遷移
            InputInfo inputInfo;
            // Pads are scanned from 0 to 3, and the first one with a Start or A count of exactly 1
            // wins; the break keeps a later pad from replacing it.
            for (short index = 0; index < 4; index++)
            {
                inputInfo = this.sceneManager.GetInputInfo(index);
                // SelectGamerTag starts the sign-in flow for this pad; a true result means a gamer
                // is already signed in there, so the sign-in wait is skipped.
                if (inputInfo.PressSTCount == 1
                    || inputInfo.PressACount == 1)
                {
                    // Tag選択画面へ
                    if (this.sceneManager.GamerTagManager.SelectGamerTag((PlayerIndex)index))
                        status = SELECT_STORAGE_DEVICE;
                    else
                        status = SELECT_SIGN_IN_TAG;
                    // もし他の人がタグを選ぶ場合はあると思うので他の人の入力は受け付けない

                    // 重複すると意味ないBreakする。
                    break;
                }
            }

            // 入力があった場合は状態を遷移する
            if (status > 0)
            {
                switch (status)
                {
                    // サインイン処理待ちへ遷移
                    case SELECT_SIGN_IN_TAG:
                        // GamerTagManager keeps this pad's index latched, so
                        // CalcWaitForSignInProcedure can pass PlayerIndex.One and still check the
                        // same pad.
                        titleStatus = 2;
                        break;
                    // サインインの確認を飛ばしてストレージ機器の選択処理へ遷移
                    case SELECT_STORAGE_DEVICE:
                        titleStatus = 3;
                        break;
                }
            }
            
            return SceneNumber.Continue;
        }
        /// <summary>
        /// サインイン処理待ちの計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcWaitForSignInProcedure()
        {
            // サインイン完了の確認
            if (sceneManager.GamerTagManager.SelectGamerTag(PlayerIndex.One))
            {
                // A completed flow with no gamer means the player declined a profile, so storage
                // and loading are skipped and the menu opens directly.
                if (sceneManager.GamerTagManager.GamerInfo.Gamer != null)
                {
                    // ストレージ機器の選択ダイアログへ
                    this.titleStatus = 3;
                }
                else
                {
                    // タイトル画面へ
                    this.pressMessageFrameCount = FRAME_OF_SECOND;
                    // A counter of 60 keeps the prompt hidden, since CalcPressButton no longer
                    // runs, and cursor 0 reveals the menu on its first item.
                    this.cursor = 0;

                    this.titleStatus = 5;
                }
            }

            return SceneNumber.Continue;
        }
        /// <summary>
        /// ストレージ機器の選択画面表示待ちの計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcWaitForSelectStorageDeviceProcedure()
        {
            // ストレージ選択完了の確認
            if (sceneManager.SaveDataManager.SelectStorageDevice(
                sceneManager.GamerTagManager.GamerInfo.Gamer))
            {
                // ロード処理へ
                this.titleStatus = 4;
            }

            // The state stays 3, and this method keeps polling, until SelectStorageDevice returns
            // true.
            return SceneNumber.Continue;
        }
        /// <summary>
        /// ロード完了待ちの計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcWaitForLoadGameData()
        {
            // Polled each frame like the storage step; once loading reports done, the menu opens
            // with the prompt hidden and the cursor on the first item.
            if (sceneManager.SaveDataManager.Load(
                sceneManager.GamerTagManager.GamerInfo.Gamer))
            {
                // メニュー選択状態へ遷移
                this.pressMessageFrameCount = FRAME_OF_SECOND;
                this.cursor = 0;
                this.titleStatus = 5;
            }

            return SceneNumber.Continue;
        }
        /// <summary>
        /// メニュー選択の計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcSelectMenu()
        {
            SceneNumber ret = SceneNumber.Continue;

            // Sign-in changes reported by the base scene take priority: any non-Continue result
            // returns before input is read.
            ret = base.Calculate();
            if (ret != SceneNumber.Continue)
            {
                return ret;
            }

            // Only the pad that completed sign-in drives the menu.
            InputInfo inputInfo = this.sceneManager.GetInputInfo(
                this.sceneManager.GamerTagManager.GamerInfo.PlayerIndex);

            // Up and down wrap the cursor over 0 to 2: up from 0 goes to 2, down from 2 goes to 0.
            // Up is checked first, so it wins if both fire in one frame.
            if (inputInfo.PressUCount == 1
                || inputInfo.IsStateLStickUpNow())
            {
                this.cursor--;
                if (this.cursor < 0)
                    this.cursor = 2;
                // soundName[0] plays on each cursor move and soundName[1] on each confirm.
                sceneManager.SoundManager.Play(sceneManager.soundName[0]);
            }
            else if (inputInfo.PressDCount == 1
                || inputInfo.IsStateLStickDownNow())
            {
                this.cursor++;
                if (this.cursor > 2)
                    this.cursor = 0;
                sceneManager.SoundManager.Play(sceneManager.soundName[0]);
            }

            if (inputInfo.PressACount == 1
                || inputInfo.PressSTCount == 1)
            {
                // 0 starts the game, 1 opens the how-to overlay, 2 exits; 0 and 2 return their
                // SceneNumber on this frame and then fade out through state 7.
                switch (this.cursor)
                {
                    case 0:
                        titleStatus = 7;
                        ret = SceneNumber.Game;
                        break;
                    case 1:
                        titleStatus = 6;
                        break;
                    case 2:
                        titleStatus = 7;
                        ret = SceneNumber.Exit;
                        break;
                }
                sceneManager.SoundManager.Play(sceneManager.soundName[1]);
            }

            return ret;
        }
        /// <summary>
        /// やり方ダイアログ
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcHowToPlay()
        {
            InputInfo inputInfo = this.sceneManager.GetInputInfo(
                this.sceneManager.GamerTagManager.GamerInfo.PlayerIndex);

            // Only B closes the overlay and returns to the menu; the cursor keeps its position.
            if (inputInfo.PressBCount == 1)
            {
                titleStatus = 5;
            }
            return SceneNumber.Continue;
        }
        /// <summary>
        /// Wait の計算
        /// </summary>
        /// <returns></returns>
        private SceneNumber CalcWait()
        {
            // State 8 is entered after the fade-out has already returned EndScene, and it returns
            // EndScene on every later frame.
            return SceneNumber.EndScene;
        }
        /// <summary>
        /// Sprite に関係する物の描画
        /// </summary>
        public override void DrawSprite()
        {
            // タイトル画面(背景)
            sceneManager.SpriteBatch.Draw(
                titleBack,
                Vector2.Zero,
                new Rectangle(0, 0, titleBack.Width, titleBack.Height),
                Color.White);

            // Press Button メッセージの点滅表示
            if (this.pressMessageFrameCount < FRAME_OF_DRAW_PRESS_MESSAGE)
            {
                sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    this.titleTextureGraphicPos[0],
                    this.titleTextureGraphicData[0],
                    Color.White);
            }

            // cursor stays -1 until the menu opens, so the logo, cursor, high-score label and
            // digits are drawn only from then on.
            if (this.cursor != -1)
            {
                // ゲームロゴ
                sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    this.titleTextureGraphicPos[1],
                    this.titleTextureGraphicData[1],
                    Color.White);
                // ゲームタイトルメニューカーソル
                Vector2 position = new Vector2(
                    this.titleTextureGraphicPos[2].X,
                    this.titleTextureGraphicPos[2].Y + (this.titleTextureGraphicData[2].Height * this.cursor)
                    );
                // In the layout example, cursor 1 draws at Y 408 and cursor 2 at Y 456.
                sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    position,
                    this.titleTextureGraphicData[2],
                    Color.White);

                // タイトルベース
                sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    this.titleTextureGraphicPos[4],
                    this.titleTextureGraphicData[4],
                    Color.White);

                // 位取り
                // 位取り－２デジット
                int numScore1st = sceneManager.SaveDataManager.SaveData.score / 10;
                // Splits the score into tens and ones: 37 gives 3 and 7, so the ones glyph is cut
                // at X 168 and the tens glyph at X 72.
                int numScore2nd = sceneManager.SaveDataManager.SaveData.score - (numScore1st * 10);

                // 数値ラベル
                // Rectangle（矩形という意味で主に座標と高さと幅を纏めて表現しています。）
                Rectangle targetNumNo = new Rectangle(
                this.titleTextureGraphicData[3].X + (this.titleTextureGraphicData[3].Width * numScore2nd),
                this.titleTextureGraphicData[3].Y,
                this.titleTextureGraphicData[3].Width,
                this.titleTextureGraphicData[3].Height);
                sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    this.titleTextureGraphicPos[3],
                    targetNumNo,
                    Color.White);

                // No leading zero is drawn, so scores below 10 show a single digit.
                if (numScore1st > 0)
                {
                    // 十の位
                    position = this.titleTextureGraphicPos[3];
                    // The tens digit goes one glyph width left of the ones digit.
                    position.X = position.X - this.titleTextureGraphicData[3].Width;
                    targetNumNo = new Rectangle(
                this.titleTextureGraphicData[3].X + (this.titleTextureGraphicData[3].Width * numScore1st),
                this.titleTextureGraphicData[3].Y,
                this.titleTextureGraphicData[3].Width,
                this.titleTextureGraphicData[3].Height);
                    sceneManager.SpriteBatch.Draw(
                    titleTexture01,
                    position,
                    targetNumNo,
                    Color.White);
                }
            }

            // プレイやり方
            if (titleStatus == 6)
            {
                Viewport viewport = this.sceneManager.GraphicsDevice.Viewport;
                Rectangle titleRect = new Rectangle(0, 0,
                    viewport.Width, viewport.Height);
                // A half-transparent black layer dims the title before the how-to image is drawn
                // over it.
                sceneManager.SpriteBatch.Draw(
                    sceneManager.FadeTextureBlack,
                    titleRect,
                    new Color(0, 0, 0, 0.5f));

                // Centred in the viewport: an 800-wide image on a 1280-wide viewport starts at X
                // 240.
                sceneManager.SpriteBatch.Draw(
                    texHowToPlay,
                    new Vector2(
                        (titleRect.Width - texHowToPlay.Width) / 2,
                        (titleRect.Height - texHowToPlay.Height) / 2),
                    new Rectangle(0, 0, texHowToPlay.Width, texHowToPlay.Height),
                    Color.White);
            }
            // フェードイン/フェードアウトする瞬間の描画だけ引数に色指定しているデータを使用する
            if (fadeAlpha > 0.0f)
            {
                Viewport viewport = this.sceneManager.GraphicsDevice.Viewport;
                Rectangle titleRect = new Rectangle(0, 0,
                    viewport.Width, viewport.Height);
                // Drawn last so the fade covers everything; skipped at alpha 0 once the fade-in
                // has finished.
                this.SceneManager.SpriteBatch.Draw(
                    this.SceneManager.FadeTextureBlack,
                    titleRect,
                    new Color(0, 0, 0, fadeAlpha));
            }
        }
        #endregion
    }
}
