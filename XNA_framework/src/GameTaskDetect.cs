/*
 * Runs the play phase. Each Update reads the local player's pad and moves the player, keeps it
 * inside the world and pushes it out of object and extra boxes. It then scores on contact, moves
 * the camera after the player and counts the clock down. A fresh Start press switches Update into
 * a pause menu that freezes all of this until the player resumes, after a 90-frame wait, or picks
 * the end entry. Collision works in the XZ plane: CalculatePushBack tests a player corner's move
 * against an obstacle's four edges with HitCheckLines and moves it back with GetPushBackVector.
 * Draw fills the target window's render target and then the back buffer, and DrawSprite lays the
 * HUD, that window and the pause menu on top.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNA_framework
{
    internal class GameTaskDetect : GameTask
    {
        /// <summary>
        /// Update tests pauseState &gt; Continue so that both Pause and ResumeGame freeze play,
        /// which depends on Continue being declared first.
        /// </summary>
        private enum PauseStateNumber
        {
            Continue,
            Pause,
            ResumeGame,
        }

        private const short ONE_SECOND = 60;
        /// <summary>
        /// 60 + 60 / 2 = 90 frames of waiting after Resume is chosen before play goes on.
        /// </summary>
        private const int RESUME_FRAME = ONE_SECOND * 1 + ONE_SECOND / 2;

        /// <summary>
        /// Starts at Continue; only the Start check in Update and CalcPauseMenu change it.
        /// </summary>
        private PauseStateNumber pauseState;
        /// <summary>
        /// Frames spent in ResumeGame, compared against RESUME_FRAME.
        /// </summary>
        private int pauseFrameCount;
        /// <summary>
        /// Pause menu choice: 0 resumes, 1 ends the game; it wraps between these two values.
        /// </summary>
        private int cursor;

        public GameTaskDetect(
            SceneManager sceneManager,
            SceneGame sceneGame)
        {
            this.sceneManager = sceneManager;
            this.sceneGame = sceneGame;

            this.pauseState = PauseStateNumber.Continue;

            InitializePauseMembers();
        }

        /// <summary>
        /// Resets the resume count and the cursor, so the next pause opens on the first entry with
        /// a fresh count.
        /// </summary>
        private void InitializePauseMembers()
        {
            this.pauseFrameCount = 0;
            this.cursor = 0;
        }

        public override void Update()
        {
            // The pad is read for the player index held by GamerTagManager; CalcPauseMenu reads
            // the same index again.
            InputInfo inputInfo = sceneManager.GetInputInfo(
                sceneManager.GamerTagManager.GamerInfo.PlayerIndex);

            // ポーズの判定
            if(this.pauseState > PauseStateNumber.Continue){
                CalcPauseMenu();
                return;
            }else{
                // PressSTCount is 1 only on the first frame Start is held, so holding the button
                // does not toggle pause every frame; the return also skips this frame's movement.
                if(inputInfo.PressSTCount == 1){
                    this.pauseState = PauseStateNumber.Pause;
                    return;
                }
            }

            // キャラクター
            sceneGame.Player.Calculate(sceneManager.GameTime, inputInfo);
            // The index is computed from the position plus this frame's Move; the collision loops
            // below only test objects and extras whose IndexNumber equals it.
            sceneGame.Player.IndexNumber = sceneGame.MapManager.GetIndexNumber(sceneGame.Player.Position,
                sceneGame.Player.Move);
            sceneGame.Player.UpdateAnimation(sceneManager.GameTime);

            sceneGame.ExtraManager.Update(sceneManager.GameTime);

            // CheckWorldEnd adjusts a local copy by ref, and the result is written back into
            // Player.Move.
            Vector3 move = sceneGame.Player.Move;
            sceneGame.MapManager.CheckWorldEnd(sceneGame.Player.Position, ref move);
            sceneGame.Player.Move = move;

            // 当たり判定
            {
                // The player's body box shifted by the pending Move, i.e. where it would be if
                // this frame's move went through.
                BoundingBox p1
                    = new BoundingBox(sceneGame.Player.BodyCollision.Min + sceneGame.Player.Move,
                        sceneGame.Player.BodyCollision.Max + sceneGame.Player.Move);

                Objet[] objs = sceneGame.MapManager.ObjetArray;
                for (int i = 0; i < sceneGame.MapManager.ObjetArrayMax; i++)
                {
                    if (sceneGame.Player.IndexNumber == objs[i].IndexNumber)
                    {
                        // The per-type box is offset by the object's Position to place it in the
                        // world.
                        BoundingBox bb = sceneGame.MapManager.GetBoundingBox(objs[i].Type);
                        bb.Min = bb.Min + objs[i].Position;
                        bb.Max = bb.Max + objs[i].Position;
                        if (bb.Intersects(p1))
                        {
                            // CalculatePushBack changes Player.Move directly, and later steps read
                            // that corrected value.
                            CalculatePushBack(bb);
                        }

                    }
                }

                // Extraとの当たり判定
                {
                    // Rebuilt because pushes from the object loop may have changed Move.
                    p1
                        = new BoundingBox(sceneGame.Player.BodyCollision.Min + sceneGame.Player.Move,
                            sceneGame.Player.BodyCollision.Max + sceneGame.Player.Move);
                    // Extras are filtered by IndexNumber the same way, but their BodyCollision is
                    // used as is, with no Position offset.
                    Extra[] extras = sceneGame.ExtraManager.Extras;
                    for(int i=0; i<extras.Length; i++)
                    {
                        if (sceneGame.Player.IndexNumber == extras[i].IndexNumber)
                        {
                            BoundingBox bb2
                                = extras[i].BodyCollision;
                            if (bb2.Intersects(p1))
                            {
                                CalculatePushBack(bb2);

                                // 接触状態に入れる
                                if (extras[i].TargetState == 1)
                                {
                                    sceneGame.Score += 1;
                                    sceneManager.SoundManager.Play(sceneManager.soundName[3]);
                                    // The score is capped at 99 so that it fits the two-digit
                                    // display.
                                    if (sceneGame.Score > 99)
                                    {
                                        sceneGame.Score = 99;
                                    }
                                    // The player is set to stand, the extras start their contact
                                    // animation and the task switches to Contact; the loop still
                                    // checks the remaining extras this frame.
                                    sceneGame.Player.MotionStand();
                                    sceneGame.ExtraManager.ChangeContactAnimation(sceneManager.GameTime);
                                    sceneGame.TaskNumber = SceneGame.GameTaskNumber.Contact;
                                }
                            }
                        }
                    }
                }
            }

            // カメラ関係
            sceneGame.Camera.Calculate(
                sceneGame.Player.Position + sceneGame.Player.Move,
                sceneGame.Player.CameraPosRotateY);
            // The view is built only after every push-back, so the camera follows the corrected
            // position; Draw uses this ViewMatrix for the back buffer.
            sceneGame.ViewMatrix = Matrix.CreateLookAt(
                sceneGame.Camera.Position,
                sceneGame.Camera.Target,
                Vector3.Up);

            // タイマーの計算
            sceneGame.FrameCountForAnimation();
            // Each frame removes OneFrame ticks from the clock; TimeSpan(long) counts in
            // 100-nanosecond ticks.
            sceneGame.TotalGameTime
                = sceneGame.TotalGameTime.Subtract(new TimeSpan(sceneGame.OneFrame));
            // A negative clock is clamped to zero. TimeUp is set only when this frame has not
            // already switched to Contact, so a catch on the last frame keeps Contact.
            if (sceneGame.TotalGameTime.TotalMilliseconds < 0.0)
            {
                sceneGame.TotalGameTime = new TimeSpan(0L);
                if (sceneGame.TaskNumber != SceneGame.GameTaskNumber.Contact)
                {
                    sceneGame.Player.MotionStand();
                    sceneGame.TaskNumber = SceneGame.GameTaskNumber.TimeUp;
                }
            }
        }

        /// <summary>
        /// Runs in place of play while paused. In Pause it moves the cursor on a fresh stick tilt
        /// or D-pad press, confirms with A or closes the menu with Start. In ResumeGame it only
        /// counts frames until RESUME_FRAME and then goes back to Continue.
        /// </summary>
        private void CalcPauseMenu()
        {
            if (this.pauseState == PauseStateNumber.Pause)
            {
                InputInfo inputInfo = sceneManager.GetInputInfo(
                    sceneManager.GamerTagManager.GamerInfo.PlayerIndex);

                // A stick edge test or a fresh D-pad press counts, so holding either moves the
                // cursor only once; going up from 0 wraps to 1.
                if (inputInfo.IsStateLStickUpNow() || inputInfo.PressUCount == 1)
                {
                    this.cursor--;
                    if (this.cursor < 0)
                    {
                        this.cursor = 1;
                    }
                    sceneManager.SoundManager.Play(sceneManager.soundName[0]);
                }
                else if (inputInfo.IsStateLStickDownNow() || inputInfo.PressDCount == 1)
                {
                    // Going down from 1 wraps back to 0; up and down are exclusive in one frame
                    // because of the else.
                    this.cursor++;
                    if (this.cursor > 1)
                    {
                        this.cursor = 0;
                    }
                    sceneManager.SoundManager.Play(sceneManager.soundName[0]);
                }

                // A is checked even on a frame the cursor moved, so the choice uses the
                // just-updated cursor.
                if (inputInfo.PressACount == 1)
                {
                    switch (this.cursor)
                    {
                        case 0:
                            // Play does not restart at once: the ResumeGame branch waits
                            // RESUME_FRAME frames, and DrawSprite keeps the pause overlay up
                            // meanwhile.
                            this.pauseState = PauseStateNumber.ResumeGame;
                            break;
                        case 1:
                            // Ending only sets TaskNumber; pauseState stays Pause here.
                            sceneGame.TaskNumber = SceneGame.GameTaskNumber.EndGame;
                            break;
                        default:
                            InitializePauseMembers();
                            break;
                    }
                    sceneManager.SoundManager.Play(sceneManager.soundName[1]);
                    return;
                }
                else if (inputInfo.PressSTCount == 1)
                {
                    // Start closes the menu at once, with no resume wait. The count is 1 here only
                    // after Start was released and pressed again, because Update opened the pause
                    // on a count of 1.
                    this.pauseState = PauseStateNumber.Continue;
                    InitializePauseMembers();
                    return;
                }
            }
            else if (this.pauseState == PauseStateNumber.ResumeGame)
            {
                this.pauseFrameCount++;
                // Compared with ==, so the count must rise by exactly one per call;
                // InitializePauseMembers resets it on every exit.
                if (this.pauseFrameCount == RESUME_FRAME)
                {
                    this.pauseState = PauseStateNumber.Continue;
                    InitializePauseMembers(); 
                }
            }
        }

        /// <summary>
        /// Works only in the XZ plane, with each Vector2's Y holding world Z. The obstacle corners
        /// are listed in loop order, so consecutive pairs, wrapping 3 to 0, form its four edges. It
        /// finds the first player corner whose moved position lies strictly inside the obstacle and
        /// tests the segment from that corner's old to its moved position against each edge. For
        /// every edge the segment crosses, Move gets the perpendicular push onto that edge.
        /// </summary>
        private void CalculatePushBack(BoundingBox bb)
        {
            Vector2[] obj = new Vector2[4];
            obj[0] = new Vector2(bb.Min.X, bb.Min.Z);
            obj[1] = new Vector2(bb.Max.X, bb.Min.Z);
            obj[2] = new Vector2(bb.Max.X, bb.Max.Z);
            obj[3] = new Vector2(bb.Min.X, bb.Max.Z);

            Vector2[] p1 = new Vector2[4];
            p1[0] = new Vector2(sceneGame.Player.BodyCollision.Min.X,
                sceneGame.Player.BodyCollision.Min.Z);
            p1[1] = new Vector2(sceneGame.Player.BodyCollision.Max.X,
                sceneGame.Player.BodyCollision.Min.Z);
            p1[2] = new Vector2(sceneGame.Player.BodyCollision.Max.X,
                sceneGame.Player.BodyCollision.Max.Z);
            p1[3] = new Vector2(sceneGame.Player.BodyCollision.Min.X,
                sceneGame.Player.BodyCollision.Max.Z);

            for (int i = 0; i < p1.Length; i++)
            {
                Vector2 p1Pv = new Vector2(p1[i].X + sceneGame.Player.Move.X,
                    p1[i].Y + sceneGame.Player.Move.Z);

                // obj[0] and obj[2] are the min and max corners, so together they bound the whole
                // rectangle.
                if (IncludeCheckSquarePoint(obj[0], obj[2], p1Pv))
                {
                    // 判定があるのでループから抜けて良い
                    for (int j = 0; j < obj.Length; j++)
                    {
                        int start = j;
                        int end = start + 1;
                        if (end == obj.Length)
                        {
                            end = 0;
                        }
                        if (i == start || i == end)
                        {
                            // 判定をとる対象同士の上にあるのでスルー
                        }
                        else if (HitCheckLines(obj[start], obj[end],
                            p1[i], p1Pv))
                        {
                            // ぶーーーーつかったーーーーーーー

                            // まずは押し戻すベクトルを取る
                            Vector2 pushVector
                                = GetPushBackVector(obj[start], obj[end],
                                p1Pv);

                            // 押し戻す
                            Vector3 v3 = sceneGame.Player.Move;
                            // Only X and Z of Move change; Y is untouched.
                            v3.X = v3.X + pushVector.X;
                            v3.Z = v3.Z + pushVector.Y;
                            // Writing Move back lets the following edge tests and the rest of
                            // Update see the corrected move.
                            sceneGame.Player.Move = v3;

                            // 当たり判定の位置を押し戻した位置に更新
                            p1Pv = new Vector2(p1[i].X + sceneGame.Player.Move.X,
                                p1[i].Y + sceneGame.Player.Move.Z);
                        }
                    }
                    // Only the first corner found inside is handled, even if other corners are
                    // inside too.
                    break;
                }
            }
        }

        private void CollisionCheckForPlayer()
        {
        }

        /// <summary>
        /// Draws twice. The first pass renders the floor, the window's own extra list, the test
        /// objects and the player into the target window's render target from TargetWindow.Camera.
        /// The second pass unbinds it and draws the same scene to the back buffer from
        /// sceneGame.ViewMatrix, choosing extras by a frustum. DrawSprite later copies the render
        /// target to screen, so it shows what this first pass drew.
        /// </summary>
        public override void Draw()
        {
            sceneManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            sceneManager.GraphicsDevice.SetRenderTarget(sceneGame.TargetWindow.RenderTarget);
            sceneManager.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            sceneManager.GraphicsDevice.Clear(Color.SkyBlue);

            Matrix viewMatrix = Matrix.CreateLookAt(
                sceneGame.TargetWindow.Camera.Position,
                sceneGame.TargetWindow.Camera.Target,
                Vector3.Up);
            Map[] maps = sceneGame.MapManager.MapArray;
            foreach (Map m in maps)
            {
                foreach (ModelMesh mesh in m.FloorModel.Meshes)
                {
                    // Mesheに含まれるすべての3DモデルにShaderのパラメータを設定
                    // 実際には今表示しているのは地面のみ
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.View = viewMatrix;
                    }
                    mesh.Draw();
                }
            }

            //  ウィンドウ用の特別リストを渡してウィンドウ表示
            sceneGame.ExtraManager.Draw(sceneGame.TargetWindowExtraList, viewMatrix);

            // Test objects take the window view here and are given the game view again in the
            // second pass.
            ModelDrawTest(viewMatrix);

            if (sceneGame.Player != null)
            {
                // カスタムアニメーションを用いるキャラはCustomAnimationRenderer一発でいい
                sceneGame.Player.Renderer.World = Matrix.CreateRotationY(
                    (float)sceneGame.Player.Direction)
                    * Matrix.CreateTranslation(sceneGame.Player.Position + sceneGame.Player.Move);

                // ただし、投影行列とビュー行列は渡してやる必要がある
                sceneGame.Player.Renderer.Projection = sceneGame.ProjectionMatrix;
                // The same renderer serves both passes, so View is set again before the
                // back-buffer draw below.
                sceneGame.Player.Renderer.View = viewMatrix;

                // あとはもう描画。渡せよカスアニ。
                sceneGame.Player.Renderer.Draw(sceneGame.Player.CustomAnimation);
            }

            // From here drawing goes to the back buffer, cleared to the same sky colour.
            sceneManager.GraphicsDevice.SetRenderTarget(null);
            sceneManager.GraphicsDevice.BlendState = BlendState.Opaque;
            sceneManager.GraphicsDevice.Clear(Color.SkyBlue);

            maps = sceneGame.MapManager.MapArray;
            foreach (Map m in maps)
            {
                foreach (ModelMesh mesh in m.FloorModel.Meshes)
                {
                    // Mesheに含まれるすべての3DモデルにShaderのパラメータを設定
                    // 実際には今表示しているのは地面のみ
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // The effects still hold the window view from the first pass, so the game
                        // view must be set before each back-buffer draw.
                        effect.View = sceneGame.ViewMatrix;
                    }
                    mesh.Draw();
                }
            }

            BoundingFrustum f
                = new BoundingFrustum(sceneGame.ViewMatrix * sceneGame.ProjectionMatrix);

            // ウィンドウ用にビューマトリクスを渡したのでもう一度渡してやる必要がある
            sceneGame.ExtraManager.Draw(f, sceneGame.ViewMatrix);

            ModelDrawTest(sceneGame.ViewMatrix);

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

        /// <summary>
        /// Sprites go on top of the 3D frame in this order: game info, the target window, its live
        /// value, then the pause menu while paused or resuming.
        /// </summary>
        public override void DrawSprite()
        {
            sceneGame.GameSprite.DrawGameInfo(
                    sceneManager.SpriteBatch,
                    sceneGame.TotalGameTime,
                    sceneGame.TotalGameTime,
                    sceneGame.Score);

            // WindowRectangle (125, 0, 150, 200) takes a 150-wide strip from the 400-wide render
            // target, so columns 125 to 274 appear at Position.
            sceneManager.SpriteBatch.Draw(
                sceneGame.TargetWindow.RenderTarget,
                sceneGame.TargetWindow.Position,
                sceneGame.TargetWindow.WindowRectangle,
                Color.White);

            sceneGame.GameSprite.DrawTargetWindowLive(sceneManager.SpriteBatch,
                sceneGame.Live);

            // Drawn in both Pause and ResumeGame, using the current cursor.
            if (this.pauseState > PauseStateNumber.Continue)
            {
                sceneGame.GameSprite.DrawPause(sceneManager.SpriteBatch, this.cursor);
            }
        }

        /// <summary>
        /// Strict comparisons: a point exactly on the rectangle's border counts as outside, so a
        /// corner lying flush against an obstacle is not pushed.
        /// </summary>
        private bool IncludeCheckSquarePoint(Vector2 min, Vector2 max, Vector2 point)
        {
            if ((min.X < point.X) && (max.X > point.X) &&
                (min.Y < point.Y) && (max.Y > point.Y))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Segment intersection by 2D cross products. The first segment is stretched by its own
        /// length at both ends, so an edge (0,0)-(1,0) is tested as (-1,0)-(2,0). Parallel or
        /// collinear segments give a zero denominator and return false. rate1 is the crossing's
        /// fraction along the second segment and rate2 its fraction along the stretched first; both
        /// must lie in 0 to 1, with 0.00001 of slack on either side.
        /// </summary>
        private bool HitCheckLines(Vector2 start1, Vector2 end1,
            Vector2 start2, Vector2 end2)
        {
            Vector2 clampV1 = end1 - start1;
            Vector2 clampStart1 = start1 - clampV1;
            Vector2 clampEnd1 = end1 + clampV1;

            clampV1 = clampEnd1 - clampStart1;

            Vector2 v2 = end2 - start2;

            float dProduct = CrossProduct2D(clampV1, v2);
            if (dProduct == 0.0f)
            {
                return false;
            }

            Vector2 clampV2 = start2 - clampStart1;

            float dProduct2 = CrossProduct2D(clampV2, clampV1);
            float dProduct3 = CrossProduct2D(clampV2, v2);

            float rate1 = dProduct2 / dProduct;
            float rate2 = dProduct3 / dProduct;
            float clamp = 0.00001f;

            if ((rate1 + clamp < 0.0f)
                || (rate1 - clamp > 1.0f)
                || (rate2 + clamp < 0.0f)
                || (rate2 - clamp > 1.0f))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Z component of the 3D cross product of the two vectors taken with zero Z; zero means
        /// they are parallel.
        /// </summary>
        private float CrossProduct2D(Vector2 vec1, Vector2 vec2)
        {
            return (vec1.X * vec2.Y) - (vec1.Y * vec2.X);
        }

        /// <summary>
        /// Returns the vector from point to its perpendicular foot on the infinite line through
        /// start and end. Example: start (0,0), end (2,0) and point (0.5,0.3) give diff 1/4, foot
        /// (0.5,0) and result (0,-0.3).
        /// </summary>
        private Vector2 GetPushBackVector(Vector2 start, Vector2 end, Vector2 point)
        {
            Vector2 vLine = end - start;
            Vector2 vLinePoint = point - start;

            float diff = Vector2.Dot(vLine, vLinePoint) / (vLine.X * vLine.X + vLine.Y * vLine.Y);

            Vector2 diffVector = new Vector2(start.X + (vLine * diff).X, start.Y + (vLine * diff).Y);

            return new Vector2(diffVector.X - point.X, diffVector.Y - point.Y);
        }

        private int PointLineSide(Vector2 start, Vector2 end, Vector2 point)
        {
            int retVal = 0;

            Vector2 vLine = end - start;
            Vector2 vLinePoint = point - start;

            float dot = Vector2.Dot(vLine, vLinePoint);
            if (dot > 0.0f)
            {
                retVal = 1;
            }
            else if (dot < 0.0f)
            {
                retVal = -1;
            }
            else
            {
                retVal = 0;
            }

            return retVal;
        }
    }
}
