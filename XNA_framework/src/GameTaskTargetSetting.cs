/*
 * Runs the target-setting phase. Each frame it steps a small state machine in setTargetState: pick
 * a target near the player, then once record which extras the target window camera sees, then
 * wait. It also keeps the player, extras and camera updating and flips a 0/1 mosaic frame for the
 * target window. The player goes through the one-argument Calculate, which applies pending
 * movement and camera turning but starts no new movement. When the wait ends it asks SceneGame for
 * the Detect task and resets itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    // ゲーム中処理のタスク：ターゲット設定
    class GameTaskTargetSetting : GameTask
    {
        private const short TWO_SECONDS = 120;
        private const short MILLI_SECOND = 3;
        /// <summary>
        /// 0 = searching for a target, 1 = building the visible-extra list, 2 or more = waiting to
        /// finish.
        /// </summary>
        private short setTargetState;                           // ターゲット設定の状態
        private short frameCount;
        private short mosaicNumber;
        
        public GameTaskTargetSetting(SceneManager sceneManager, SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;
        }
        // 初期化
        public override void Initialize()
        {
            setTargetState = 0;
            frameCount = 0;
            mosaicNumber = 0;
        }
        // 更新
        public override void Update()
        {
            // フレームカウント
            ++frameCount;
            // mosaicNumber alternates 0 and 1 every three frames: frames 3, 6 and 9 give 1, 0 and
            // 1.
            if ( ( frameCount % MILLI_SECOND ) == 0 ) {
                ++mosaicNumber;
                if ( mosaicNumber > 1 ) {
                    mosaicNumber = 0;
                }
            }

            // 状態により切り替え
            switch ( setTargetState ) {
            // ターゲット設定
            case 0:
                // Repeats each frame until ExtraManager.SetTarget reports success. Only then does
                // the state advance and the target window camera get aimed from the target's
                // position, height and direction.
                SetTarget();
                break;
            // 必要なキャラクターのみ表示
            case 1:
                JudgeDrawNecessaryExtras();
                break;
            default:
                SetComplete();
                break;
            }
            // 入力情報を取得する
            InputInfo inputInfo = sceneManager.GetInputInfo( sceneManager.GamerTagManager.GamerInfo.PlayerIndex );

            // プレイヤーを計算
            sceneGame.Player.Calculate(inputInfo);
            // プレイヤーのアニメーションを更新
            sceneGame.Player.UpdateAnimation(sceneManager.GameTime);
            // 追加キャラクターのアニメーションを更新
            sceneGame.ExtraManager.Update( sceneManager.GameTime );
            // カメラを計算
            sceneGame.Camera.Calculate(sceneGame.Player.Position + sceneGame.Player.Move, sceneGame.Player.CameraPosRotateY );

            // ビューマトリックスを作成
            sceneGame.ViewMatrix = Matrix.CreateLookAt( sceneGame.Camera.Position, sceneGame.Camera.Target, Vector3.Up );
        }
        // ターゲット設定
        private void SetTarget()
        {
            // 自分（プレイヤー）近くにあるターゲットを設定する
            if ( sceneGame.ExtraManager.SetTarget( sceneGame.Player.Position ) ) {
                // 次のステップ
                ++setTargetState;
                // ターゲットの顔をアップする
                sceneGame.TargetWindow.SetCamera( sceneGame.ExtraManager.TargetExtra.Position,
                    sceneGame.ExtraManager.TargetExtra.Description.Height,
                    sceneGame.ExtraManager.TargetExtra.Direction );
            }
        }
        // 必要なキャラクターのみ表示させる処理
        private void JudgeDrawNecessaryExtras()
        {
            // ビューマトリックスを作成
            Matrix viewMatrix = Matrix.CreateLookAt(sceneGame.TargetWindow.Camera.Position, sceneGame.TargetWindow.Camera.Target, Vector3.Up);
            // The culling volume uses the target window camera's view times the window's own
            // projection, not the main screen's, so the list holds extras seen in the target
            // window.
            BoundingFrustum frustum = new BoundingFrustum( viewMatrix * sceneGame.TargetWindow.ProjectionMatrix );

            // Cleared first so indices from an earlier run are not kept or duplicated. The list
            // stores indices into ExtraManager.Extras, so it matches only while that array keeps
            // its order.
            sceneGame.TargetWindowExtraList.Clear();

            Extra[] extras = sceneGame.ExtraManager.Extras;
            for ( int i = 0; i < extras.Length; ++i ) {
                // 描画領域が被っているかチェック
                if ( frustum.Intersects( extras[ i ].BodyDraw ) ) {
                    sceneGame.TargetWindowExtraList.Add( i );
                }
            }
            // Runs only once per phase, because moving to state 2 stops the list being rebuilt on
            // later frames.
            ++setTargetState;
        }
        // 準備完了
        private void SetComplete() {
            // ２秒後に探す時間に変更
            if ( setTargetState == 2 && frameCount > TWO_SECONDS ) {
                // SceneGame.Calculate reads this right after Update returns, then swaps in and
                // initializes the Detect task.
                sceneGame.TaskNumber = SceneGame.GameTaskNumber.Detect;
                Initialize();
            }
        }
        // 描画
        public override void Draw()
        {
            // デプスステンシル
            sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // バッファを変える（背景色の変更）
            sceneManager.GraphicsDevice.Clear( Color.SkyBlue );
            // 地面の配列を取得
            Map[] mapArray = sceneGame.MapManager.MapArray;
            // 画面の描画
            foreach ( Map m in mapArray ) {
                // 各メッシュの描画
                foreach ( ModelMesh mesh in m.FloorModel.Meshes ) {
                    // Only View is assigned on the floor effects; their other settings are left as
                    // they are.
                    foreach ( BasicEffect effect in mesh.Effects ) {
                        effect.View = sceneGame.ViewMatrix;
                    }
                    mesh.Draw();
                }
            }
            // 追加キャラクターの描画
            BoundingFrustum frustum = new BoundingFrustum( sceneGame.ViewMatrix * sceneGame.ProjectionMatrix );
            sceneGame.ExtraManager.Draw( frustum, sceneGame.ViewMatrix );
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
            // ターゲットウィンドウのモザイク
            sceneGame.GameSprite.DrawTargetWindowMosaic( sceneManager.SpriteBatch, mosaicNumber );
        }
    }
}
