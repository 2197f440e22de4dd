/*
 * Holds every HUD image as a source rectangle into one of two sprite sheets, together with its
 * screen position, and draws these images through the caller's SpriteBatch. The constructor lays
 * out all rectangles and derives each position once from the title-safe area it receives, so the
 * draw methods only copy regions to the screen. Texture01 and Texture02 must be assigned before
 * any draw method runs, since each method reads one of them. Rows 0 and 1 of the digit tables, and
 * the two-element arrays, hold two variants of the same image, chosen by index. The loading
 * indicator is animated by widening its source rectangle through InitLoadingWidth and
 * UpdateLoading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace XNA_framework
{
  class GameSprite
  {
    /// <summary>
    /// Play-time threshold in seconds; at or below it, DrawGameInfo switches to the second glyph
    /// row.
    /// </summary>
    private const double TEN_SECONDS = 10;

    // テクスチャ管理
    Texture2D texture01;
    Texture2D texture02;

    // ウィンドウ共通
    Rectangle[,] largeNumber;   // 数値（大）
    Rectangle[,] smallNumber;   // 数値（小）
    Rectangle[] singleQuote = new Rectangle[2];   // プレイ時間の「'」シンボル
    Vector2 singleQuotePosition;    // プレイ時間の「'」シンボルの表示位置
    Rectangle[] doubleQuote = new Rectangle[2];   // プレイ時間の「"」シンボル
    Vector2 doubleQuotePosition;    // プレイ時間の「"」シンボルの表示位置
    Rectangle[] gameTime = new Rectangle[2];      // ゲーム時間
    Vector2 gameTimePosition;       // ゲーム時間の表示位置
    Vector2 minutePosition;     // プレイ時間の分の表示位置
    Vector2 secondPosition;     // プレイ時間の秒の表示位置
    Vector2 milliSecPosition;   // プレイ時間のミリ秒の表示位置
    Rectangle gamerScoreBonus;      // ボーナス点の見出し
    Vector2 gamerScoreBonusPosition; // ボーナス点の見出しの表示位置
    Rectangle equals;               // 等号の表示
    Rectangle sec;                  // 秒のシンボル表示
    Rectangle score;                // 得点ウィンドウの「SCORE」文字列表示
    Vector2 scorePosition;          // 得点ウィンドウの位置

    // ローディング
    Rectangle loading;              // ローディング
    Vector2 loadingPosition;        // ローディングの表示位置
    int loadingWidth;               // ローディングの幅
    int loadingWidthMax;            // ローディングの最大幅
    int loadingDotWidth;            // ローディングのドット幅

    // 的ウィンドウ
    Rectangle outFrame;         // 枠部分の背景
    Vector2 outFramePosition;   // 枠部分の背景の表示位置
    Rectangle[] live = new Rectangle[2];           // 的部分（動く的）
    Vector2 livePosition;       // 的部分（動く的）の表示位置
    Rectangle[] mosaic = new Rectangle[2];         // 的部分（止まった的）
    Vector2 mosaicPosition;     // 的部分（止まった的）の表示位置

    // ゲーム終了ウィンドウ
    Rectangle trialEnd;            // 体験版終了メッセージ
    Vector2 trialEndPosition;      // 体験版終了メッセージの表示位置
    Rectangle timeUp;              // 終了メッセージ
    Vector2 timeUpPosition;        // 終了メッセージの表示位置
    Rectangle targetDetected;      // 的を探し当てた文字列
    Vector2 targetDetectedPosition;// 的を探し当てた文字列の表示位置
    Rectangle[] newRecord = new Rectangle[2];         // 新記録達成文字列
    Vector2 newRecordPosition;     // 新記録達成文字列の表示位置

    // ポーズメニュー
    Rectangle pauseMenu;    // ポーズメニューウィンドウ
    Vector2 pauseMenuPosition; // ポーズメニューウィンドウの表示位置
    Rectangle cursor;        // メニュー選択
    Vector2 cursorPosition; // メニュー選択の表示位置


    // ---------------------- プロパティー -----------------------------
    public Texture2D Texture01
    {
      set { texture01 = value; }
    }

    public Texture2D Texture02
    {
      set { texture02 = value; }
    }

    // ---------------------- 公開実装メソッド -------------------------

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="titleSafeArea">セーフティゾーン</param>
    public GameSprite(Rectangle titleSafeArea)
    {
      // 大きい数値
      int X = 0;
      // Indexed [variant, digit]: digit i sits at x = 48 * i in a 48x96 cell, so the row spans 480
      // pixels, and variant row 1 lies directly below row 0 at y = 96.
      largeNumber = new Rectangle[2,10];
      for (int i = 0; i < 10; i++)
      {
        largeNumber[0,i] = new Rectangle(X, 0, 48, 96);
        largeNumber[1,i] = new Rectangle(X, largeNumber[0,i].Y + largeNumber[0,i].Height,
                largeNumber[0,i].Width, largeNumber[0,i].Height);

        X += largeNumber[0,i].Width;
      }

      // 小さい数値
      X = 0;
      smallNumber = new Rectangle[2, 10];
      for (int i = 0; i < 10; i++)
      {
        smallNumber[0,i] = new Rectangle(X, 192, 24, 48);
        // Row 1 shares row 0's line but starts at x = 240, exactly where the ten 24-pixel glyphs
        // of row 0 end.
        smallNumber[1,i] = new Rectangle(X + 240, smallNumber[0,i].Y, smallNumber[0,i].Width, smallNumber[0,i].Height);

        X += smallNumber[0,i].Width;
      }

      // 引用符号
      singleQuote[0] = new Rectangle(480, 0, 12, 24);
      singleQuote[1] = new Rectangle(singleQuote[0].X + singleQuote[0].Width, 0, 12, 24);

      doubleQuote[0] = new Rectangle(480, 24, 24, 24);
      doubleQuote[1] = new Rectangle(480, doubleQuote[0].Y + doubleQuote[0].Height, 24, 24);

      gameTime[0] = new Rectangle(0, 240, 200, 48);
      gameTime[1] = new Rectangle(200, 240, 200, 48);

      // ボーナス点の見出し
      gamerScoreBonus = new Rectangle(0, 48, 398, 48);
      // 等号部エリア
      equals = new Rectangle(304, 0, 48, 48);
      // 秒
      sec = new Rectangle(352, 0, 72, 48);

      score = new Rectangle(400, 240, 112, 48);

      // ローディングウィンドウ
      loadingWidth = 220;
      loading = new Rectangle(0, 0, loadingWidth, 48);
      loadingDotWidth = 12;
      // The strip has four states, its base 220 pixels plus zero to three 12-pixel dots, so the
      // maximum is 256.
      loadingWidthMax = loadingWidth + loadingDotWidth * 3;

      // 的ウィンドウ
      outFrame = new Rectangle(0, 288, 160, 210);
      live[0] = new Rectangle(160, 488, 64, 24);
      live[1] = new Rectangle(live[0].X + live[0].Width, 488, 64, 24);
      mosaic[0] = new Rectangle(160, 288, 150, 200);
      mosaic[1] = new Rectangle(mosaic[0].X + mosaic[0].Width, 288, 150, 200);

      // ゲーム終了ウィンドウ
      trialEnd = new Rectangle(0, 288, 252, 48);
      timeUp = new Rectangle(0, 144, 196, 48);
      targetDetected = new Rectangle(0, 96, 360, 48);
      newRecord[0] = new Rectangle(0, 192, 334, 48);
      newRecord[1] = new Rectangle(0, newRecord[0].Y + newRecord[0].Height, 334, 48);

      // ポーズメニュー背景
      pauseMenu = new Rectangle(0, 336, 400, 144);
      cursor = new Rectangle(424, 0, 48, 48);

      // 各パーツのポジションを決定する
      // プレイ時間全体
      gameTimePosition.X = titleSafeArea.X / 2;
      gameTimePosition.Y = titleSafeArea.Y / 2;

      // プレイ時間全体のボーナス点
      gamerScoreBonusPosition.X = titleSafeArea.Width / 2 + titleSafeArea.X - gamerScoreBonus.Width / 2;
      gamerScoreBonusPosition.Y = titleSafeArea.Height / 2 + titleSafeArea.Y - gamerScoreBonus.Height / 2;

      // スコア
      scorePosition.X = titleSafeArea.Width + titleSafeArea.X
          - (score.Width + smallNumber[0,0].Width);
      scorePosition.Y = titleSafeArea.Y / 2;

      // ローディング時間表示
      loadingPosition.X = titleSafeArea.X + titleSafeArea.Width - loading.Width - loadingDotWidth * 3;
      loadingPosition.Y = titleSafeArea.Y + titleSafeArea.Height - loading.Height;

      minutePosition.X = titleSafeArea.X / 2;
      minutePosition.Y = gameTimePosition.Y + gameTime[0].Height;

      // プレイ時間の「'」シンボルの表示位置
      singleQuotePosition.X = minutePosition.X + largeNumber[0,0].Width * 2;
      singleQuotePosition.Y = minutePosition.Y;

      secondPosition.X = singleQuotePosition.X;
      secondPosition.Y = singleQuotePosition.Y;

      // プレイ時間の「"」シンボルの表示位置
      doubleQuotePosition.X = secondPosition.X + largeNumber[0,0].Width * 2;
      doubleQuotePosition.Y = minutePosition.Y;

      // プレイ時間ミリ秒の表示位置
      milliSecPosition.X = doubleQuotePosition.X;
      milliSecPosition.Y = doubleQuotePosition.Y + 40;

      // 的ウィンドウの位置セット
      outFramePosition.X = titleSafeArea.X + titleSafeArea.Width - outFrame.Width;
      // The frame is right-aligned and vertically centred in the safe area; the moving and stopped
      // target images share one spot, inset 5 pixels into the frame.
      outFramePosition.Y = titleSafeArea.Y + (titleSafeArea.Height - outFrame.Height) / 2;
      livePosition.X = outFramePosition.X + 5;
      livePosition.Y = outFramePosition.Y + 5;
      mosaicPosition = livePosition;

      // ゲーム終了ウィンドウ
      trialEndPosition.X = titleSafeArea.X + titleSafeArea.Width / 2 - trialEnd.Width / 2;
      trialEndPosition.Y = titleSafeArea.Y + titleSafeArea.Height / 2 - trialEnd.Height / 2;

      timeUpPosition.X = titleSafeArea.X + titleSafeArea.Width / 2 - timeUp.Width / 2;
      // Raised two message heights above centre so that the new-record line, placed directly below
      // it, ends exactly at the middle of the safe area.
      timeUpPosition.Y = titleSafeArea.Y + titleSafeArea.Height / 2 - timeUp.Height * 2;

      targetDetectedPosition.X = titleSafeArea.X + titleSafeArea.Width / 2 - targetDetected.Width / 2;
      targetDetectedPosition.Y = titleSafeArea.Y + titleSafeArea.Height / 2 - targetDetected.Height / 2;

      newRecordPosition.X = titleSafeArea.X + titleSafeArea.Width / 2 - newRecord[0].Width / 2;
      newRecordPosition.Y = timeUpPosition.Y + timeUp.Height;

      // ポーズメニュー背景位置
      pauseMenuPosition.X = titleSafeArea.X + titleSafeArea.Width / 2 - pauseMenu.Width / 2;
      pauseMenuPosition.Y = titleSafeArea.Y + titleSafeArea.Height / 2 - pauseMenu.Height / 2;
      // The cursor starts 14 pixels right and 24 down inside the menu; DrawPause shifts it by
      // whole cursor heights per item.
      cursorPosition.X = pauseMenuPosition.X + 14;
      cursorPosition.Y = pauseMenuPosition.Y + 24;
    }

    /// <summary>
    /// Loadingテクスチャーの幅を初期化する
    /// </summary>
    public void InitLoadingWidth()
    {
      // Returns the strip to its base width with no dots, the first of its four states.
      loading.Width = loadingWidth;
    }

    /// <summary>
    /// Loadingテクスチャーの幅を１単位増やす
    /// </summary>
    public void UpdateLoading()
    {
      // Each call adds one dot: 220 → 232 → 244 → 256, and the next step, 268, exceeds the maximum
      // and wraps back to 220.
      loading.Width += loadingDotWidth;

      if (loading.Width > loadingWidthMax)
      {
        loading.Width = loadingWidth;
      }
    }

    /// <summary>
    /// Loadingを描画する
    /// </summary>
    public void DrawLoading(SpriteBatch sb)
    {
      sb.Draw(texture02, loadingPosition, loading, Color.White);
    }

    /// <summary>
    /// 得点・ボーナスタイムを描画する
    /// </summary>
    /// <param name="sb">スプライトバッチ</param>
    /// <param name="gamerScore">プレイヤーの得点</param>
    /// <param name="bonusTime">ボーナスタイム</param>
    public void DrawGamerScoreBonus(SpriteBatch sb, string gamerScore, string bonusTime)
    {
      // Both strings are read one character at a time, and each character minus 48 (the code of
      // '0') indexes the digit table, so they may contain only the characters 0 to 9.
      sb.Draw(texture02, gamerScoreBonusPosition, gamerScoreBonus, Color.White);

      // ボーナス加算の計算式の長さを算出
      int calcLength = gamerScore.Length * largeNumber[0,0].Width + largeNumber[0,0].Width 
          + equals.Width + largeNumber[0,0].Width + bonusTime.Length * largeNumber[0,0].Width + sec.Width;
      // ボーナス加算の計算式を中央にするため始めの座標を取得
      Vector2 scorePosition = new Vector2((1280 - calcLength) / 2,
          gamerScoreBonusPosition.Y + (int)(gamerScoreBonus.Height * 1.5f));

      for (int i = 0; i < gamerScore.Length; i++)
      {
        sb.Draw(texture01, scorePosition, largeNumber[0,gamerScore[i] - 48], Color.White);
        scorePosition.X += largeNumber[0,0].Width;
      }


      // Leaves a gap one small digit wide, then drops the equals sign 96 / 4 = 24 pixels below the
      // digits' top.
      scorePosition.X += smallNumber[0,0].Width;
      scorePosition.Y += largeNumber[0,0].Height / 4;
      sb.Draw(texture02, scorePosition, equals, Color.White);

      // ボーナス秒の位置設定
      scorePosition.X += (equals.Width + smallNumber[0,0].Width);
      scorePosition.Y -= (largeNumber[0,0].Height / 4);
      for (int i = 0; i < bonusTime.Length; i++)
      {
        sb.Draw(texture01, scorePosition, largeNumber[0,bonusTime[i] - 48], Color.White);
        scorePosition.X += largeNumber[0,0].Width;
      }

      // The seconds label sits half a large digit (48 pixels) below the bonus digits' top.
      scorePosition.Y += largeNumber[0,0].Height / 2;
      sb.Draw(texture02, scorePosition, sec, Color.White);
    }

    /// <summary>
    /// ゲーム情報を画面に描画有
    /// </summary>
    /// <param name="sb">スプライトバッチを参照する</param>
    /// <param name="totalGameTime">プレイ時間</param>
    /// <param name="bonusGameTime">ボーナス時間</param>
    public void DrawGameInfo(SpriteBatch sb, TimeSpan totalGameTime, TimeSpan bonusGameTime, int scoreValue)
    {
      int num;
      // Selects row 0 glyphs after ten seconds of play and row 1 at ten seconds or less; the same
      // index also picks the quote symbols and the time caption.
      if (totalGameTime.TotalSeconds > TEN_SECONDS)
      {
        num = 0;
      }
      else
      {
        num = 1;
      }

      sb.Draw(texture01, gameTimePosition, gameTime[num], Color.White);

      // The minutes' tens digit goes at minutePosition, and the units digit one digit width to its
      // right.
      Vector2 position = new Vector2(minutePosition.X + largeNumber[num,0].Width, minutePosition.Y);

      // 分の十の位を描画
      int timeValue = totalGameTime.Minutes / 10;
      int backNumber = totalGameTime.Minutes - (timeValue * 10);
      if (timeValue > 0)
      {
        sb.Draw(texture01, minutePosition, largeNumber[num,timeValue], Color.White);
      }
          
      // 分の一の位を描画
      sb.Draw(texture01, position, largeNumber[num,backNumber], Color.White);

      // 引用符号を描画
      sb.Draw(texture01, singleQuotePosition, singleQuote[num], Color.White);

      // 秒描画の初期座標の取得
      position.X = secondPosition.X + largeNumber[num,0].Width;
      position.Y = secondPosition.Y;

      // 秒の十の位を描画
      timeValue = totalGameTime.Seconds / 10;
      backNumber = totalGameTime.Seconds - (timeValue * 10);
      sb.Draw(texture01, secondPosition, largeNumber[num,timeValue], Color.White);

      // 秒の一の位を描画
      sb.Draw(texture01, position, largeNumber[num,backNumber], Color.White);

      // 引用符号の描画
      sb.Draw(texture01, doubleQuotePosition, doubleQuote[num], Color.White);

      position.X = milliSecPosition.X + smallNumber[num,0].Width;
      position.Y = milliSecPosition.Y;

      // ミリ秒の十の位を描画
      timeValue = totalGameTime.Milliseconds / 100;
      backNumber = (totalGameTime.Milliseconds / 10) - (timeValue * 10);
      sb.Draw(texture01, milliSecPosition, smallNumber[num,timeValue], Color.White);

      // ミリ秒の一の位を描画
      sb.Draw(texture01, position, smallNumber[num,backNumber], Color.White);

      // 得点の文字列描画
      sb.Draw(texture01, scorePosition, score, Color.White);
      // The score digits go just below the right end of the SCORE label, units first, with the
      // tens digit one small-digit width to its left.
      position.X = scorePosition.X + score.Width;
      position.Y = scorePosition.Y + score.Height;

      // 得点の一の位を描画
      timeValue = scoreValue / 10;
      backNumber = scoreValue - (timeValue * 10);
      sb.Draw(texture01, position, smallNumber[0,backNumber], Color.White);

      // 得点の十の位が存在するなら描画
      if (timeValue > 0)
      {
        position.X -= smallNumber[0,0].Width;
        sb.Draw(texture01, position, smallNumber[0,timeValue], Color.White);
      }

      // 的ウィンドウ
      sb.Draw(texture01, outFramePosition, outFrame, Color.White);
    }

    /// <summary>
    /// 的を探し当てたことを描画する
    /// </summary>
    /// <param name="sb">スプライトバッチ</param>
    public void DrawTargetDetected(SpriteBatch sb)
    {
      sb.Draw(texture02, targetDetectedPosition, targetDetected, Color.White);
    }
   /// <summary>
   /// 的ウィンドウのモザイク部分を描画
   /// </summary>
   /// <param name="sb">スプライトバッチを参照する</param>
   /// <param name="number">番号</param>
    public void DrawTargetWindowMosaic(SpriteBatch sb, short number)
    {
      // The number must be 0 or 1 to index the two mosaic images; the mosaic and live images share
      // one position inside the frame.
      sb.Draw(texture01, mosaicPosition, mosaic[number], Color.White);
    }

    /// <summary>
    /// 的ウィンドウの動く的を描画
    /// </summary>
    /// <param name="sb">スプライトバッチを参照する</param>
    /// <param name="number">番号</param>
    public void DrawTargetWindowLive(SpriteBatch sb, short number)
    {
      // The number must be 0 or 1, choosing one of the two side-by-side live images.
      sb.Draw(texture01, livePosition, live[number], Color.White);
    }

    /// <summary>
    /// 体験版終了メッセージを描画
    /// </summary>
    /// <param name="sb">スプライトバッチを参照する</param>
    public void DrawTrialEnd(SpriteBatch sb)
    {
      sb.Draw(texture02, trialEndPosition, trialEnd, Color.White);
    }

    /// <summary>
    /// 終了メッセージを描画
    /// </summary>
    /// <param name="sb">スプライトバッチを参照する</param>
    public void DrawTimeUp(SpriteBatch sb)
    {
      sb.Draw(texture02, timeUpPosition, timeUp, Color.White);
    }
	
   /// <summary>
    /// 新記録達成文字列を描画
    /// </summary>
    /// <param name="sb">スプライトバッチを参照する</param>
    public void DrawNewRecord(SpriteBatch sb, short number)
    {
      // The number must be 0 or 1, choosing one of the two vertically stacked variants of the
      // new-record text.
      sb.Draw(texture02, newRecordPosition, newRecord[number], Color.White);
    }
	
    /// <summary>
    /// ポーズメニュー
    /// </summary>
    /// <param name="sb">SpriteBatchを参照する</param>
    public void DrawPause(SpriteBatch sb, int number)
    {
      sb.Draw(texture02, pauseMenuPosition, pauseMenu, Color.White);
      Vector2 pauseCursorPosition = cursorPosition;
      // Item number n moves the cursor n * 48 pixels down, so 0 marks the top entry.
      pauseCursorPosition.Y += cursor.Height * number;
      sb.Draw(texture02, pauseCursorPosition, cursor, Color.White);
    }

    /// <summary>
    /// Returns where the time-up message is drawn, as computed from the safe area in the
    /// constructor.
    /// </summary>
    public Vector2 TimeUpPosition
    {
      get { return timeUpPosition; }
    }
  }// GameSprite.cs
}
