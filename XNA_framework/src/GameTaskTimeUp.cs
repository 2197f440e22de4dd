/*
 * Runs the end-of-time phase as a four-step sequence held in step. Step 0 branches once on trial
 * mode and, in the full game, records a beaten high score in memory. Step 1 (trial) or step 2
 * (full) shows a message for about four seconds. Step 3 fades to black and waits for any pending
 * save before asking SceneGame for EndGame. Each Update first keeps the player, extras, camera and
 * blink counter moving, then runs the current step. In the full game Draw also renders into the
 * target window's render target, which DrawSprite places on screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    // ゲーム中処理のタスク：タイムアップ
    class GameTaskTimeUp : GameTask
    {
        // ステップ
        short step;
        // 新記録かどうか
        short newRecord;
        // 新記録かどうか
        bool newRecordFlag;
        // トータル実行時間
        TimeSpan totalElapsedGameTime;

        public GameTaskTimeUp(SceneManager sceneManager, SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;
        }
        // 初期化
        public override void Initialize()
        {
            step = 0;
            newRecord = 0;
            // The fade-out starts from clear.
            sceneGame.FadeAlpha = 0;
            newRecordFlag = false;
            // Reset so each entry to the phase times its message from zero.
            totalElapsedGameTime = default(TimeSpan);
        }
        // 更新
        public override void Update()
        {
            // プレイヤーのアニメーションを更新
            sceneGame.Player.UpdateAnimation(sceneManager.GameTime);
            // 追加キャラクターのアニメーションを更新
            sceneGame.ExtraManager.Update( sceneManager.GameTime );
            // カメラを計算
            sceneGame.Camera.Calculate(sceneGame.Player.Position + sceneGame.Player.Move, sceneGame.Player.CameraPosRotateY );
            // ビューマトリックスを作成
            sceneGame.ViewMatrix = Matrix.CreateLookAt(sceneGame.Camera.Position, sceneGame.Camera.Target, Vector3.Up);
            // フレームカウントを計算
            sceneGame.FrameCountForAnimation();

            // Step 0 always leaves on its first call, so the message step begins on the next
            // frame.
            switch ( step ) {
            // 振り分け
            case 0:
                CalcCheckTrial();
                break;
            // 体験版終了
            case 1:
                CalcTrialEnd();
                break;
            // タイムアップ
            case 2:
                CalcTimeUp();
                break;
            // フェードアウト
            case 3:
                CalcFadeOut();
                break;
            }
        }
        // 体験版チェック
        public void CalcCheckTrial()
        {
            if ( Guide.IsTrialMode ) {
                step = 1;
            } else {
                step = 2;
                // ゲーマータグがあり、スコアが高かった場合
                if ( sceneManager.GamerTagManager.GamerInfo.Gamer != null &&
                    sceneGame.Score > sceneManager.SaveDataManager.SaveData.score ) {
                    SaveData saveData = sceneManager.SaveDataManager.SaveData;
                    // ハイスコアの保存
                    saveData.score = sceneGame.Score;
                    sceneManager.SaveDataManager.SaveData = saveData;
                    // フラグをオン
                    newRecordFlag = true;
                }
            }
        }
        // 体験終了
        public void CalcTrialEnd()
        {
            // 時間更新
            totalElapsedGameTime = totalElapsedGameTime.Add( new TimeSpan( sceneGame.OneFrame ) );

            // 4秒経過したらフェードアウトへ移行
            if ( totalElapsedGameTime.TotalSeconds > 4.0d ) {
                // Each call adds OneFrame ticks (166667, about 16.7 ms), so TotalSeconds passes
                // 4.0 on the 240th call: 240 × 166667 = 40,000,080 ticks = 4.000008 s. The trial
                // path then jumps straight to the fade at step 3.
                step = 3;
            }
        }
        // タイムアップ表示
        public void CalcTimeUp()
        {
            // 時間更新
            totalElapsedGameTime = totalElapsedGameTime.Add( new TimeSpan( sceneGame.OneFrame ) );
            // 新記録があれば
            if ( newRecordFlag ) {
                // NEWRECORDキャラクター
                newRecord = ( short )( ( totalElapsedGameTime.Milliseconds / 250 ) % 2L );
            }

            // 4秒経過したらフェードアウトへ移行
            if ( totalElapsedGameTime.TotalSeconds > 4.0d ) {
                // Same four-second limit as the trial message; the increment moves step 2 to the
                // fade at step 3.
                ++step;
            }
        }
        // フェードアウト
        public void CalcFadeOut()
        {
            // 保存チェック
            bool saveComplete = false;
            // 新記録があれば
            if ( newRecordFlag ) {
                // クラウドストレージへ保存
                saveComplete = sceneManager.SaveDataManager.Save(sceneManager.GamerTagManager.GamerInfo.Gamer);
            } else {
                // With no new record there is nothing to write, so the fade alone decides when the
                // phase ends.
                saveComplete = true;
            }

            // While a new record is pending, Save is called again on every frame of the fade. The
            // alpha rises by 0.02 per frame and reaches 1 after about 50 frames. If the save is
            // still incomplete, the alpha keeps rising past 1 and the switch waits. It is clamped
            // back to 1 when the switch happens.
            sceneGame.FadeAlpha += 0.02f;
            if ( sceneGame.FadeAlpha >= 1.0f ) {
                if ( saveComplete ) {
                    sceneGame.FadeAlpha = 1;
                    // SceneGame.Calculate reacts by swapping to the end-game task and returning
                    // the title scene.
                    sceneGame.TaskNumber = SceneGame.GameTaskNumber.EndGame;
                }
            }
        }
        // 描画
        public override void Draw( )
        {
            // 地面の配列を取得
            Map[] mapArray = sceneGame.MapManager.MapArray;

            // デプスステンシル
            sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

			// ターゲットの用意
            if ( !Guide.IsTrialMode) {
				// セットターゲット
                sceneManager.GraphicsDevice.SetRenderTarget( sceneGame.TargetWindow.RenderTarget ); 
                // In the full game the scene is first drawn into the target window's render target
                // with non-premultiplied blending. The view comes from the target window camera,
                // and only the extras whose indices GameTaskTargetSetting stored in
                // TargetWindowExtraList are drawn.
                sceneManager.GraphicsDevice.BlendState = BlendState.NonPremultiplied; 
                // バッファを変える（背景色の変更）
                sceneManager.GraphicsDevice.Clear( Color.SkyBlue ); 
                // ビューマトリックスを作成
                Matrix worldToWindowWorldMatrix = Matrix.CreateLookAt(sceneGame.TargetWindow.Camera.Position, sceneGame.TargetWindow.Camera.Target, Vector3.Up);
                // 画面の描画
                foreach( Map m in mapArray ) {
                    // 各メッシュの描画
                    foreach( ModelMesh mesh in m.FloorModel.Meshes ) {
                        foreach ( BasicEffect effect in mesh.Effects ) {
                            effect.View = worldToWindowWorldMatrix;
                        }
                        mesh.Draw();
                    }
                }
                // 追加キャラクターの描画
                sceneGame.ExtraManager.Draw( sceneGame.TargetWindowExtraList, worldToWindowWorldMatrix);
				ModelDrawTest(worldToWindowWorldMatrix);
                // プレイヤーの描画処理
                if ( sceneGame.Player != null ) {
                    // ワールド座標変換を作成
                    sceneGame.Player.Renderer.World =
                        Matrix.CreateRotationY( ( float )sceneGame.Player.Direction ) *
                        Matrix.CreateTranslation( sceneGame.Player.Position + sceneGame.Player.Move );
                    // プロジェクション座標変換
                    sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
                    // ビュー座標変換
                    sceneGame.Player.Renderer.View = worldToWindowWorldMatrix;
                    // 描画
                    sceneGame.Player.Renderer.Draw( sceneGame.Player.CustomAnimation );
                }

            }
            // ターゲットの解除
            sceneManager.GraphicsDevice.SetRenderTarget( null );
            // Setting the render target back to null returns drawing to the back buffer. Blending
            // goes back to opaque before the main view is cleared and drawn.
            sceneManager.GraphicsDevice.BlendState = BlendState.Opaque;
            // バッファを変える（背景色の変更）
            sceneManager.GraphicsDevice.Clear(Color.SkyBlue);
            // 画面の描画
            foreach (Map m in mapArray) {
                // 各メッシュの描画
                foreach ( ModelMesh mesh in m.FloorModel.Meshes) {
                    // ビューマトリックスの設定
                    foreach ( BasicEffect effect in mesh.Effects ) {
                        effect.View = sceneGame.ViewMatrix;
                    }
                    mesh.Draw();
                }
            }
            // 追加キャラクターの描画
            BoundingFrustum frustum = new BoundingFrustum( sceneGame.ViewMatrix * sceneGame.ProjectionMatrix );
            sceneGame.ExtraManager.Draw( frustum, sceneGame.ViewMatrix);
			// アイテムのテスト
			ModelDrawTest(sceneGame.ViewMatrix);

            // プレイヤーの描画処理
            if ( sceneGame.Player != null ) {
                // ワールド座標変換を作成
                sceneGame.Player.Renderer.World =
                    Matrix.CreateRotationY( ( float )sceneGame.Player.Direction ) *
                    Matrix.CreateTranslation( sceneGame.Player.Position + sceneGame.Player.Move );
                // プロジェクション座標変換
                sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
                // ビュー座標変換
                sceneGame.Player.Renderer.View = sceneGame.ViewMatrix;
                // 描画
                sceneGame.Player.Renderer.Draw( sceneGame.Player.CustomAnimation );
            }
        }
        // 描画（スプライト）
        public override void DrawSprite()
        {
            // ゲーム情報の描画
            sceneGame.GameSprite.DrawGameInfo(sceneManager.SpriteBatch, sceneGame.TotalGameTime, sceneGame.TotalGameTime, sceneGame.Score);
            // The render target filled in Draw is placed on screen here, so this test must match
            // the one in Draw; in trial mode nothing is drawn into it.
            if (!Guide.IsTrialMode) {
                // ターゲットのウィンドウ
                sceneManager.SpriteBatch.Draw(sceneGame.TargetWindow.RenderTarget, sceneGame.TargetWindow.Position, sceneGame.TargetWindow.WindowRectangle, Color.White);
                // ターゲットウィンドウのライフ
                sceneGame.GameSprite.DrawTargetWindowLive( sceneManager.SpriteBatch, sceneGame.Live );
            }
            // 体験版終了
            if ( step == 1 ) {
                sceneGame.GameSprite.DrawTrialEnd( sceneManager.SpriteBatch );
            // タイムアップ
            } else if ( step == 2 ) {
                sceneGame.GameSprite.DrawTimeUp( sceneManager.SpriteBatch );
                if ( newRecordFlag ) {
                    // newRecord comes from the Milliseconds part (0 to 999) of the elapsed time.
                    // Dividing by 250 gives 0 to 3, and modulo 2 flips it every 250 ms: 600 ms
                    // gives 2 and then 0, and 800 ms gives 3 and then 1.
                    sceneGame.GameSprite.DrawNewRecord( sceneManager.SpriteBatch, newRecord );
                }
            // フェードアウト
            } else if ( step == 3 ) {
                // ビューポート領域を取得
                Viewport viewport = sceneManager.GraphicsDevice.Viewport;
                // The black texture is stretched over the whole viewport and tinted with FadeAlpha
                // as its alpha.
                Rectangle rectangle = new Rectangle( 0, 0, viewport.Width, viewport.Height );
                // フェードアウト
                sceneManager.SpriteBatch.Draw( sceneManager.FadeTextureBlack, rectangle, new Color( 0, 0, 0, sceneGame.FadeAlpha ) );
            }
        }
    }
}
