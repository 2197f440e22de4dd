/*
 * Base for the game's per-frame tasks. Subclasses assign the shared sceneManager and sceneGame
 * fields and put their per-frame logic in Update and Draw. The default Draw renders in two passes:
 * first into the target window's render target from that window's camera, then to the back buffer
 * from the game view. The back-buffer pass draws the floor, extras, test objects and player.
 * ModelDrawTest is shared by those passes and by subclasses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    internal abstract class GameTask
    {
        /// <summary>
        /// Both fields stay null here; a subclass constructor must assign them before Draw or
        /// ModelDrawTest runs.
        /// </summary>
        protected SceneManager sceneManager;
        protected SceneGame sceneGame;

        public virtual void Initialize()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Draw()
        {
            sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            sceneManager.GraphicsDevice.SetRenderTarget(sceneGame.TargetWindow.RenderTarget);
            sceneManager.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            sceneManager.GraphicsDevice.Clear(Color.SkyBlue);
            sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            // The window pass looks from TargetWindow.Camera, and its frustum combines that view
            // with the game's projection matrix.
            Matrix viewMatrix = Matrix.CreateLookAt(
                sceneGame.TargetWindow.Camera.Position,
                sceneGame.TargetWindow.Camera.Target,
                Vector3.Up);
            BoundingFrustum f = new BoundingFrustum(viewMatrix * sceneGame.ProjectionMatrix);

            // ウィンドウ用の表示となる直前にビューマトリクスを渡してやる
            sceneGame.ExtraManager.Draw(f, viewMatrix);

            // Unbinding the render target sends drawing back to the back buffer; from here every
            // view is sceneGame.ViewMatrix.
            sceneManager.GraphicsDevice.SetRenderTarget(null);
            sceneManager.GraphicsDevice.BlendState = BlendState.Opaque;
            sceneManager.GraphicsDevice.Clear(Color.SkyBlue);

            Map[] maps = sceneGame.MapManager.MapArray;
            foreach (Map m in maps)
            {
                foreach (ModelMesh mesh in m.FloorModel.Meshes)
                {
                    // Mesheに含まれるすべての3DモデルにShaderのパラメータを設定
                    // 実際には今表示しているのは地面のみ
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // Only View is replaced; World and Projection keep whatever the effect
                        // already holds.
                        effect.View = sceneGame.ViewMatrix;
                    }
                    mesh.Draw();
                }
            }

            // ↑で一度ビューマトリクスを渡しているのでもう一度渡してやる
            f = new BoundingFrustum(sceneGame.ViewMatrix * sceneGame.ProjectionMatrix);
            sceneGame.ExtraManager.Draw(f, sceneGame.ViewMatrix);

            // テスト用に敵（食べられるやつ）を表示するためのコード
            ModelDrawTest(sceneGame.ViewMatrix);

            // A null Player only skips the player draw; the floor, extras and test objects are
            // still drawn.
            if (sceneGame.Player != null)
            {
                // カスタムアニメーションを用いるキャラはCustomAnimationRenderer一発でいい
                sceneGame.Player.Renderer.World = Matrix.CreateRotationY(
                    (float)sceneGame.Player.Direction)
                    * Matrix.CreateTranslation(sceneGame.Player.Position + sceneGame.Player.Move);

                // ただし、投影行列とビュー行列は渡してやる必要がある
                sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
                sceneGame.Player.Renderer.View = sceneGame.ViewMatrix;

                // あとはもう描画。渡せよカスアニ。
                sceneGame.Player.Renderer.Draw(sceneGame.Player.CustomAnimation);
            }
        }

        public abstract void DrawSprite();

        /// <summary>
        /// World is written on each effect just before that object's mesh.Draw, so a model returned
        /// for several objects of one type is drawn once per object, each at its own place.
        /// </summary>
        protected void ModelDrawTest(Matrix viewMatrix)
        {
            // テスト用に敵（食べられるやつ）を表示するためのコード
            Objet[] objets = sceneGame.MapManager.ObjetArray;
            for (int i = 0; i < objets.Length; i++)
            {
                Model model = sceneGame.MapManager.GetModelData(objets[i].Type);

                // Modelの描画部分
                foreach (ModelMesh mesh in model.Meshes)
                {
                    // Mesheに含まれるすべての3DモデルにShaderのパラメータを設定
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.View = viewMatrix;

                        // 座標なんかはここで渡して
                        effect.World = Matrix.CreateRotationY((float)objets[i].Direction) * Matrix.CreateTranslation(objets[i].Position);
                    }
                    mesh.Draw();
                }
            }
        }
    }
}
