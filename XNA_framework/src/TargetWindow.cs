/*
 * Sets up the small inset view: an offscreen 400x200 render target with depth, a perspective
 * projection matching its shape, and a camera that SetCamera places behind a given point. Draw
 * code renders into RenderTarget from Camera, and the sprite pass copies the WindowRectangle strip
 * of it to Position on screen. UnloadContent releases the render target.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    internal class TargetWindow
    {
        private const int WINDOW_WIDTH = 150;
        private const int WINDOW_HEIGHT = 200;
        private RenderTarget2D renderTarget;

        private Matrix projectionMatrix;

        private Vector2 position;
        private Rectangle windowRectangle;

        private Camera camera;

        public RenderTarget2D RenderTarget
        {
            get { return this.renderTarget; }
        }

        public Matrix ProjectionMatrix
        {
            get { return this.projectionMatrix; }
        }

        public Vector2 Position
        {
            get { return this.position; }
        }

        public Rectangle WindowRectangle
        {
            get { return this.windowRectangle; }
        }

        public Camera Camera
        {
            get { return this.camera; }
        }

        public TargetWindow(GraphicsDevice gd)
        {
            // Right side of the title-safe area with a 5-pixel gap, centred vertically; for a safe
            // area at (0,0) sized 1280x720 this gives (1125, 260).
            this.position = new Vector2(
                gd.Viewport.TitleSafeArea.X + gd.Viewport.TitleSafeArea.Width - WINDOW_WIDTH - 5,
                gd.Viewport.TitleSafeArea.Y + (gd.Viewport.TitleSafeArea.Height - (WINDOW_HEIGHT))/2
                );
            // Selects the middle 150 columns, 125 to 274, of the 400-wide target.
            this.windowRectangle = new Rectangle(125, 0, WINDOW_WIDTH, WINDOW_HEIGHT);

            this.renderTarget = new RenderTarget2D(
                gd,
                400,
                WINDOW_HEIGHT,
                false,
                SurfaceFormat.Color,
                DepthFormat.Depth24Stencil8);

            // 投影行列
            float fieldOfView = MathHelper.ToRadians(45.0f);
            // 2.0 matches the 400x200 render target, not the 150x200 strip shown on screen.
            float aspectRatio = 2.0f;
            this.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio, 0.1f, 25.0f);

            // カメラの作成
            // 視点
            Vector3 cameraPosition = new Vector3(0, 1.125f, -2);
            // 注視点
            Vector3 cameraTarget = new Vector3(0, 1.125f, 0);
            // 上方向
            this.camera = new Camera(
                cameraPosition,
                cameraTarget,
                new Vector3Double(0, 0, 0));
        }

        public void UnloadContent()
        {
            // リソースを開放
            if (this.renderTarget != null)
                this.renderTarget.Dispose();
        }

        public void SetCamera(Vector3 position, float height, Double direction)
        {
            // 注視点はプレイヤーの足もと基準だと低いところを見てそうなので上げる
            float cameraHeight = height - 0.5f;
            this.camera.Target
                = new Vector3(position.X, cameraHeight, position.Z);

            // The camera sits 1.5 units from the target along -Z turned by direction about Y.
            // Direction 0 puts it at Target + (0,0,-1.5), and π/2 at Target + (-1.5,0,0).
            Vector3 moveAdd = Vector3.TransformNormal(-Vector3.UnitZ * 1.5f,
                Matrix.CreateRotationY((float)direction));
            this.camera.Position = moveAdd + this.camera.Target;
        }
    }
}
