/*
 * Runs the game phase that shows the target-detected message. Each frame it keeps the player
 * moving and the target animating. Once the target's animation stops, it marks the target
 * unfindable and writes the next phase into SceneGame.TaskNumber. Update also moves the camera
 * with the player and rebuilds the view matrix, which Draw then uses for the terrain, the target
 * and the player. DrawSprite overlays the HUD and the message.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;


namespace XNA_framework
{
  class GameTaskContact : GameTask
  {
    public GameTaskContact(SceneManager sceneManager, SceneGame sceneGame)
    {
      this.sceneManager = sceneManager;
      this.sceneGame = sceneGame;
    }

    public override void Update()
    {
      // Input is read for the player index stored in the gamer tag manager's gamer info.
      InputInfo inputInfo = sceneManager.GetInputInfo(
          sceneManager.GamerTagManager.GamerInfo.PlayerIndex);

      sceneGame.Player.Calculate(inputInfo);

      // アニメーションの更新
      sceneGame.Player.UpdateAnimation(sceneManager.GameTime);

      // 的の更新
      sceneGame.ExtraManager.Update(sceneManager.GameTime);

      // 的がアニメーションを停止したら動くのを止める
      if (sceneGame.ExtraManager.TargetExtra.IsStopAnimation())
      {
        // 的を見つけられない状態にする
        sceneGame.ExtraManager.TargetExtra.SetTargetStateCannot();

        // 体験版で得点が３に達しているならゲーム終了の処理へ
        if (Guide.IsTrialMode && sceneGame.Score == 3)
        {
          sceneGame.TaskNumber = SceneGame.GameTaskNumber.TimeUp;
        }
        else
        {
          sceneGame.TaskNumber = SceneGame.GameTaskNumber.TargetSetting;
        }
      }

      // カメラの計算
      sceneGame.Camera.Calculate(
        sceneGame.Player.Position + sceneGame.Player.Move,
        sceneGame.Player.CameraPosRotateY);

      // ビュー行列の計算
      sceneGame.ViewMatrix = Matrix.CreateLookAt(
        sceneGame.Camera.Position,
        sceneGame.Camera.Target,
        Vector3.Up);
    }

    public override void Draw()
    {
      // SpriteBatch can leave depth testing off, so it is restored before the 3D pass; without it,
      // meshes would overlap in draw order.
      sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
      sceneManager.GraphicsDevice.Clear(Color.SkyBlue);

      Map[] maps = sceneGame.MapManager.MapArray;

      // 地形の描画
      foreach (Map map in maps)
      {
        foreach (ModelMesh mesh in map.FloorModel.Meshes)
        {
          foreach (BasicEffect basicEffect in mesh.Effects)
          {
            // Only View is assigned here each frame; the effects' other matrices are left as they
            // are.
            basicEffect.View = sceneGame.ViewMatrix;
          } // foreach

          mesh.Draw();
        } // foreach
      } // foreach

      // 的とプレイヤーの描画
      {
        // Built from view times projection; the extra manager receives it along with the view
        // matrix for drawing the target.
        BoundingFrustum frustum = new BoundingFrustum(
          sceneGame.ViewMatrix * sceneGame.ProjectionMatrix);

        // 的の描画
        sceneGame.ExtraManager.Draw(frustum, sceneGame.ViewMatrix);

        ModelDrawTest(sceneGame.ViewMatrix);

        // プレイヤーの描画
        if (sceneGame.Player != null)
        {
          // スキンアニメーション機能
          sceneGame.Player.Renderer.World =
           Matrix.CreateRotationY((float)sceneGame.Player.Direction) *
           Matrix.CreateTranslation(sceneGame.Player.Position + sceneGame.Player.Move);
          sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
          sceneGame.Player.Renderer.View = sceneGame.ViewMatrix;

          // キャラクターを描画する
          sceneGame.Player.Renderer.Draw(sceneGame.Player.CustomAnimation);
        }
      }
    }

    public override void DrawSprite()
    {
      // ゲームのデータを描画
      sceneGame.GameSprite.DrawGameInfo(sceneManager.SpriteBatch, sceneGame.TotalGameTime, sceneGame.TotalGameTime, sceneGame.Score);

      // 的探し当てた文字列
      sceneGame.GameSprite.DrawTargetDetected(sceneManager.SpriteBatch);
    }
  }// GameTaskContact.cs
}
