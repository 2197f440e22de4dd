/*
 * Holds what every non-player, non-enemy person shares: a position, a pending move, a facing, the
 * grid tile they stand on, an avatar and its renderer, and two axis-aligned boxes. Initialize sets
 * all of the placement state and builds both boxes from the given position. The property setters
 * do not rebuild the boxes. Subclasses supply UpdateAnimation, and UnloadContent releases the
 * renderer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace XNA_framework
{
    /// <summary>
    /// プレイヤーでも敵でもない人の抽象クラス
    /// </summary>
    abstract class Human
    {
        // 人のあたり判定用の大きさ
        protected const float HUMAN_COLLISION_RADIUS = 0.2f;

        // 人の描画用の大きさ
        protected const float HUMAN_DRAW_WIDTH_HALF = 0.4f;
        protected const float HUMAN_DRAW_DEPTH_HALF = 0.2f;

        protected string gamerTag;                              // 人の名前

        protected AvatarDescription description;                // アバター
        /// <summary>
        /// Can still be null when UnloadContent runs, which is why that method checks it before
        /// disposing.
        /// </summary>
        protected AvatarRenderer renderer;                      // アバター描画用

        protected Vector3 position;                             // 現在位置
        protected Vector3 move;                                 // 現在の移動量
        protected double direction;                             // 向き

        /// <summary>
        /// The grid tile number in MapManager's 3x3 layout, row times 3 plus column, counting from
        /// the -X/-Z corner. Tile 4 is the centre.
        /// </summary>
        protected int indexNumber;                              // 自分がいるマップの番号

        protected BoundingBox bodyCollision;                    // 当たり判定のための判定
        /// <summary>
        /// Taller and wider than bodyCollision. It spans from the ground to a fixed height rather
        /// than following the position's Y.
        /// </summary>
        protected BoundingBox bodyDraw;                         // 死体を描画するために判定

        #region プロパティ

        #region 位置と移動量と向き
        /// <summary>
        /// プレイヤーネームを取得
        /// </summary>
        public string GamerTag
        {
            get { return gamerTag; }
        }

        /// <summary>
        /// 現在位置
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set{ position = value; }
        }

        /// <summary>
        /// 現在の移動量
        /// </summary>
        public Vector3 Move
        {
            get { return move; }
            set { move = value; }
        }

        /// <summary>
        /// 向き
        /// </summary>
        public double Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        #endregion

        /// <summary>
        /// 描画するプレイヤーのアバターの取得
        /// </summary>
        public AvatarDescription Description
        {
            get { return description; }
        }

        /// <summary>
        /// 描画のオブジェクト
        /// </summary>
        public AvatarRenderer Renderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// マップのデータが格納されている配列の番号を取得・代入
        /// </summary>
        public int IndexNumber
        {
            get { return indexNumber; }
            set { indexNumber = value; }
        }

        /// <summary>
        /// 当たり判定
        /// </summary>
        public BoundingBox BodyCollision
        {
            get { return bodyCollision; }
        }

        /// <summary>
        /// 描画
        /// </summary>
        public BoundingBox BodyDraw
        {
            get { return bodyDraw; }
        }

        #endregion

        #region 抽象メソッド
        /// <summary>
        /// アニメーションと位置の初期化をする
        /// </summary>
        public abstract bool UpdateAnimation(GameTime gameTime);
        #endregion

        #region 初期化
        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize(Vector3 pos, double direct, int indexNum)
        {
            position = pos;
            move = Vector3.Zero;
            direction = direct;
            indexNumber = indexNum;

            // A cube of side 0.4 centred on pos. For pos (1, 0, 2) it runs from (0.8, -0.2, 1.8)
            // to (1.2, 0.2, 2.2).
            bodyCollision = new BoundingBox(
                new Vector3(pos.X - HUMAN_COLLISION_RADIUS, pos.Y - HUMAN_COLLISION_RADIUS, pos.Z - HUMAN_COLLISION_RADIUS),
                new Vector3(pos.X + HUMAN_COLLISION_RADIUS, pos.Y + HUMAN_COLLISION_RADIUS, pos.Z + HUMAN_COLLISION_RADIUS)
                );

            // X spans ±0.4 and Z spans ±0.2 around pos, and Y always runs from 0 to 1.41209
            // whatever pos.Y is. For pos (1, 0, 2) the box is (0.6, 0, 1.8) to (1.4, 1.41209,
            // 2.2).
            bodyDraw = new BoundingBox(
                new Vector3(pos.X - HUMAN_DRAW_WIDTH_HALF, 0, pos.Z - HUMAN_COLLISION_RADIUS),
                new Vector3(pos.X + HUMAN_DRAW_WIDTH_HALF, 1.41209f, pos.Z + HUMAN_COLLISION_RADIUS )
                );
        }
        #endregion

        #region アンロード
        /// <summary>
        /// Virtual so subclasses can release more. It disposes the renderer only when one has been
        /// assigned.
        /// </summary>
        public virtual void UnloadContent()
        {
            if (renderer != null)
            {
                renderer.Dispose();
            }
        }
        #endregion
    }
}
