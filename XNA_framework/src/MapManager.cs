/*
 * Models a 3x3 grid of floor tiles 10 units apart, with tile centres at -10, 0 and 10 on X and Z,
 * plus five placed scenery objects. The constructor allocates the tile and object slots. CreateMap
 * fills in tile translations and object positions, and must run before LoadContent, which loads
 * the floor and scenery models and measures their local bounding boxes. The remaining methods run
 * during movement. GetIndexNumber and ConvertInfoForCollisionCheck map a point to a tile and into
 * that tile's local frame, CheckWorldEnd clamps movement to the outer edge, and
 * CollisionCheckFloor finds the floor triangle under a point and its distance along the triangle's
 * normal.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNA_framework
{
    /// <summary>
    /// マップを管理する
    /// (マップのデータ、読み込み等)
    /// </summary>
    class MapManager
    {
        /// <summary>
        /// Used only as the bound of the discarded random draw in CreateMap.
        /// </summary>
        private const short START_INDEX_MAX = 3;                // スタートの画面の最大値
        private const short MAP_ARRAY_MAX = 9;                  // マップデータの最大値
        private const int OBJET_ARRAY_MAX = 5;                  // オブジェクトデータの最大値
        /// <summary>
        /// Half of FLOOR_WIDTH. A point whose X or Z is more than 5 from a tile centre belongs to
        /// the neighbouring tile.
        /// </summary>
        private const float FLOOR_VERTEX_VALUE_MAX = 5.0f;      // 床の頂点の値の最大
        private const float FLOOR_WIDTH = 10.0f;                // 床の幅

        /// <summary>
        /// The grid is 3 tiles per row, so one row step in a tile index is +3 or -3.
        /// </summary>
        private const int MAP_ROW_AND_COLUMN_MAX = 3;           // マップの縦横の画面数

        // 動ける範囲
        private const float MOVABLE_POS_MAX = 14.5f;
        /// <summary>
        /// ±14.5 keeps movers half a unit inside the grid's outer edges at ±15, which is the outer
        /// tile centres at ±10 plus the half-width of 5.
        /// </summary>
        private const float MOVABLE_POS_MIN = -14.5f;

        /// <summary>
        /// Nine tiles, indexed row times 3 plus column, where row 0 is the -Z row and column 0 is
        /// the -X column.
        /// </summary>
        Map[] mapArray;                                         // マップ情報の配列 
        /// <summary>
        /// Five slots. Type 0 to 3 selects the model through GetModelData.
        /// </summary>
        Objet[] objetArray;                                     // オブジェクトの配列
        private Model building;                                 // ビル(Yは0)
        private Model supermarket;                              // スーパーマーケット(Yは0)
        private Model apartment;                                // マンション(Yは0)
        private Model tree;                                     // 木(Yは0)
        /// <summary>
        /// Local-space boxes, one per model type: 0 building, 1 supermarket, 2 apartment, 3 tree.
        /// They are filled by LoadContent, and slot 4 keeps its default value.
        /// </summary>
        BoundingBox[] boundingBoxArray;

        int startIndex;                                         // スタートの場所のインデックス

        /// <summary>
        /// 床の頂点のｘｚの最大※よくわからなくなった※
        /// </summary>
        public float FloorVertexValueMax
        {
            get { return FLOOR_VERTEX_VALUE_MAX; }
        }

        /// <summary>
        /// マップの配列を取得
        /// </summary>
        public Map[] MapArray
        {
            get { return mapArray; }
        }

        /// <summary>
        /// オブジェクトの配列を取得
        /// </summary>
        public Objet[] ObjetArray
        {
            get { return objetArray; }
        }

        /// <summary>
        /// オブジェクトのデータの最大値
        /// </summary>
        public int ObjetArrayMax
        {
            get { return OBJET_ARRAY_MAX; }
        }
        
        /// <summary>
        /// スタート地点の位置
        /// </summary>
        public Vector3 StartPosition
        {
            // Lies in tile 3: X -14 is below -5, so the index drops from 4 to 3, and Z -1 is
            // within ±5, so no row change.
            get { return new Vector3(-14.0f, 0, -1.0f); }
        }

        /// <summary>
        /// スタート地点の向き
        /// </summary>
        public double StartDirection
        {
            // -π/2 radians, a quarter turn in the negative direction.
            get { return -Math.PI / 2; }
        }

        /// <summary>
        /// スタート地点の画面のインデックスの値
        /// </summary>
        public int StartIndex
        {
            get { return startIndex; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MapManager()
        {
            // マップのデータを格納する場所を確保(9)
            mapArray = new Map[MAP_ARRAY_MAX];
            // Every slot gets a Map, so later code can index mapArray without null checks.
            for (short i = 0; i < MAP_ARRAY_MAX; i++)
            {
                mapArray[i] = new Map();
            }

            // オブジェクトのデータを格納する場所を確保(5)
            objetArray = new Objet[OBJET_ARRAY_MAX];
            for (short i = 0; i < OBJET_ARRAY_MAX; i++)
            {
                objetArray[i] = new Objet();
            }
            boundingBoxArray = new BoundingBox[OBJET_ARRAY_MAX];
        }

        /// <summary>
        /// マップの作成
        /// </summary>
        public void CreateMap()
        {
            #region スタートの画面を決める
            Random r = new Random(Environment.TickCount);
            r.Next(START_INDEX_MAX);
            // Tile 3 is the tile that contains StartPosition (-14, 0, -1).
            startIndex = 3;
            #endregion

            #region マップのデータを作成
            // マップの最初の位置(左下)
            Vector3 mapPosition = new Vector3(-FLOOR_WIDTH, 0, -FLOOR_WIDTH);

            // (左下から)1行目から描きf(z)を上げて2行目、3行目を描く
            for (int i = 0; i < MAP_ARRAY_MAX; i += MAP_ROW_AND_COLUMN_MAX)
            {
                // mapPositionの(x)を左下に戻す
                mapPosition.X = -FLOOR_WIDTH;

                // (左下から)一区切りのｘ方向の床を描く
                for (int j = 0; j < MAP_ROW_AND_COLUMN_MAX; j++)
                {
                    // The first row gets (-10, 0, -10), (0, 0, -10) and (10, 0, -10) at indices 0,
                    // 1 and 2. Z then steps to 0 for indices 3 to 5 and to 10 for indices 6 to 8.
                    mapArray[i + j].Position = mapPosition;

                    // x方向の位置を1マス分右に移動
                    mapPosition.X += FLOOR_WIDTH;
                }

                // z方向の位置を1マス分移動
                mapPosition.Z += FLOOR_WIDTH;
            }
            #endregion

            #region オブジェクトの位置関係(最大5)
            // World coordinates. Each object's tile comes from GetIndexNumber with a zero move:
            // the building gives 4 - 1 - 3 = 0, the supermarket 1, the apartment 2, the tree 5 and
            // the fifth entry 7.
            Vector3[] ObjectPosition = new Vector3[]
                {
                    new Vector3(-10.5f,  0, -12.0f),            // building
                    new Vector3( -1.5f,  0, -14.0f),            // supermarket
                    new Vector3( 12.75f, 0, -12.0f),            // apartment
                    new Vector3(   7.0f, 0,    1.0f),           // tree
                    new Vector3(   4.0f, 0,    6.0f),           // 架空のオブジェクト
                };
            #endregion

            // ３つのものは確定で、その他はじゃまPだから未定
            objetArray[0].Type = 0;
            objetArray[0].Position = ObjectPosition[0];
            objetArray[0].Direction = 0;
            objetArray[0].IndexNumber = GetIndexNumber(objetArray[0].Position, Vector3.Zero);

            objetArray[1].Type = 1;
            objetArray[1].Position = ObjectPosition[1];
            objetArray[1].Direction = 0;
            objetArray[1].IndexNumber = GetIndexNumber(objetArray[1].Position, Vector3.Zero);

            objetArray[2].Type = 2;
            objetArray[2].Position = ObjectPosition[2];
            objetArray[2].Direction = 0;
            objetArray[2].IndexNumber = GetIndexNumber(objetArray[2].Position, Vector3.Zero);

            objetArray[3].Type = 3;
            objetArray[3].Position = ObjectPosition[3];
            objetArray[3].Direction = 0;
            objetArray[3].IndexNumber = GetIndexNumber(objetArray[3].Position, Vector3.Zero);

            // Slots 3 and 4 both have type 3, so both draw the tree model and use bounding-box
            // slot 3.
            objetArray[4].Type = 3;
            objetArray[4].Position = ObjectPosition[4];
            objetArray[4].Direction = 0;
            objetArray[4].IndexNumber = GetIndexNumber(objetArray[4].Position, Vector3.Zero);
        }

        /// <summary>
        /// データをロードする
        /// </summary>
        public void LoadContent(ContentManager cm, Matrix projectionMatrix)
        {
            // マップのデータのロード
            for (int i = 0; i < mapArray.Length; i++)
            {
                // i = 0 loads "Models\\Floor01" and i = 8 loads "Models\\Floor09", using two-digit
                // numbering through ToString("00").
                mapArray[i].FloorModel =
                    cm.Load<Model>("Models\\Floor" + (i + 1).ToString("00"));

                foreach (ModelMesh mesh in mapArray[i].FloorModel.Meshes)
                {
                    // The cast to BasicEffect throws if a mesh uses any other effect type, so
                    // every model loaded here must use BasicEffect.
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // The floor's world transform is fixed here from the tile position
                        // CreateMap assigned, and the projection is set alongside it.
                        effect.World = Matrix.CreateTranslation(mapArray[i].Position);
                        effect.Projection = projectionMatrix;
                    }
                }
            }
            #region モデルのデータをロード
            building = cm.Load<Model>("Models\\building");

            foreach (ModelMesh mesh in building.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Only Projection is set for the scenery models; their World is not set here.
                    effect.Projection = projectionMatrix;
                }

                Vector3 min, max;
                CreateBoundingBoxFromPositionNormalTexture(
                    mesh.MeshParts[0], out min, out max);
                // Each mesh overwrites the same slot, so the stored box comes from the first part
                // of the model's last mesh.
                boundingBoxArray[0] = new BoundingBox(min, max);
            }

            supermarket = cm.Load<Model>("Models\\supermarket");

            foreach (ModelMesh mesh in supermarket.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.Projection = projectionMatrix;
                }

                Vector3 min, max;
                CreateBoundingBoxFromPositionNormalTexture(
                    mesh.MeshParts[0], out min, out max);
                boundingBoxArray[1] = new BoundingBox(min, max);
            }

            apartment = cm.Load<Model>("Models\\apartment");
            
            foreach (ModelMesh mesh in apartment.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.Projection = projectionMatrix;
                }

                Vector3 min, max;
                CreateBoundingBoxFromPositionNormalTexture(
                    mesh.MeshParts[0], out min, out max);
                boundingBoxArray[2] = new BoundingBox(min, max);
            }

            tree = cm.Load<Model>("Models\\tree");

            foreach (ModelMesh mesh in tree.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.Projection = projectionMatrix;
                }
            }

            {
                // The tree's box is measured from a separate collision model whose vertices have
                // no texture coordinates, so it uses the position-normal reader.
                Model treeCollision = cm.Load<Model>("Models\\tree_collision");

                foreach(ModelMesh mesh in treeCollision.Meshes)
                {
                    Vector3 min, max;
                    CreateBoundingBoxFromPositionNormal(mesh.MeshParts[0], 
                        out min, out max);
                    boundingBoxArray[3] = new BoundingBox(min, max);
                }
            }

            #endregion
        }

        #region モデルの幅情報
        private void CreateBoundingBoxFromPositionNormalTexture(ModelMeshPart meshPart,
            out Vector3 min, out Vector3 max)
        {
            // Because min and max start at zero, the box always contains the model origin.
            // Vertices with X only in {1, 3} give min.X = 0 and max.X = 3.
            min = Vector3.Zero;
            max = Vector3.Zero;

            VertexPositionNormalTexture[] newVertexArray = 
                new VertexPositionNormalTexture[meshPart.VertexBuffer.VertexCount];

            // Reads the whole vertex buffer as position-normal-texture vertices. The buffer's
            // layout has to match that type, and all vertices in the buffer are measured, not only
            // this part's range.
            meshPart.VertexBuffer.GetData<VertexPositionNormalTexture>(newVertexArray);

            foreach (VertexPositionNormalTexture vpnt in newVertexArray)
            {
                // The else-if skips the max test when a value lowers min. That cannot lose a
                // maximum, because min stays at or below 0 and max stays at or above 0.
                if (vpnt.Position.X < min.X)
                {
                    min.X = vpnt.Position.X;
                }
                else if (vpnt.Position.X > max.X)
                {
                    max.X = vpnt.Position.X;
                }

                if (vpnt.Position.Y < min.Y)
                {
                    min.Y = vpnt.Position.Y;
                }
                else if (vpnt.Position.Y > max.Y)
                {
                    max.Y = vpnt.Position.Y;
                }

                if (vpnt.Position.Z < min.Z)
                {
                    min.Z = vpnt.Position.Z;
                }
                else if (vpnt.Position.Z > max.Z)
                {
                    max.Z = vpnt.Position.Z;
                }
            }
        }

        private void CreateBoundingBoxFromPositionNormal(ModelMeshPart meshPart,
            out Vector3 min, out Vector3 max)
        {
            // Same rules as the reader above, for buffers holding position and normal only.
            min = Vector3.Zero;
            max = Vector3.Zero;

            VertexPositionNormal[] newVertexArray =
                new VertexPositionNormal[meshPart.VertexBuffer.VertexCount];

            // The buffer has to hold VertexPositionNormal-sized vertices for this read to match.
            meshPart.VertexBuffer.GetData<VertexPositionNormal>(newVertexArray);

            foreach (VertexPositionNormal vpn in newVertexArray)
            {
                if (vpn.Position.X < min.X)
                {
                    min.X = vpn.Position.X;
                }
                else if (vpn.Position.X > max.X)
                {
                    max.X = vpn.Position.X;
                }

                if (vpn.Position.Y < min.Y)
                {
                    min.Y = vpn.Position.Y;
                }
                else if (vpn.Position.Y > max.Y)
                {
                    max.Y = vpn.Position.Y;
                }

                if (vpn.Position.Z < min.Z)
                {
                    min.Z = vpn.Position.Z;
                }
                else if (vpn.Position.Z > max.Z)
                {
                    max.Z = vpn.Position.Z;
                }
            }
        }
        #endregion

        /// <summary>
        /// モデルのデータを取得
        /// </summary>
        public Model GetModelData(int type)
        {
            // Types 0 to 3 return a loaded model, and any other type returns null. Before
            // LoadContent, even types 0 to 3 return null.
            Model value = null;

            switch (type)
            {
                case 0:
                    value = building;
                    break;
                case 1:
                    value = supermarket;
                    break;
                case 2:
                    value = apartment;
                    break;
                case 3:
                    value = tree;
                    break;
                default:
                    value = null;
                    break;
            }

            return value;
        }

        public BoundingBox GetBoundingBox(int type)
        {
            // There is no range check: type 4 returns a default box, and values outside 0 to 4
            // throw.
            return boundingBoxArray[type];
        }

        #region 移動の時に仕様
        /// <summary>
        /// 移動の時にマップ情報を変換
        /// </summary>
        public void ConvertInfoForCollisionCheck(ref Vector3 position, Vector3 move)
        {
            // x方向は、1つ目の画面から3つ目の画面に行くか
            if (position.X + move.X < -FLOOR_VERTEX_VALUE_MAX)
            {
                // posのマップの位置を移動
                position.X += FLOOR_WIDTH;
            }
            else if (position.X + move.X > FLOOR_VERTEX_VALUE_MAX)
            {
                // posのマップの位置を移動
                position.X -= FLOOR_WIDTH;
            }

            // z方向は、1つ目の画面から3つ目の画面に行くか
            if (position.Z + move.Z < -FLOOR_VERTEX_VALUE_MAX)
            {
                // posのマップの位置を移動
                position.Z += FLOOR_WIDTH;
            }
            else if (position.Z + move.Z > FLOOR_VERTEX_VALUE_MAX)
            {
                // posのマップの位置を移動
                position.Z -= FLOOR_WIDTH;
            }
        }
        #endregion

        #region いろんな画面での当たり判定
        /// <summary>
        /// 現在いる画面のインデックスを返す
        /// </summary>
        public int GetIndexNumber(Vector3 position, Vector3 move)
        {
            // Starts at the centre tile 4 and adds -1, 0 or +1 for X and -3, 0 or +3 for Z. For
            // (-14, 0, -1) the result is 3, and for (12.75, 0, -12) it is 5 - 3 = 2.
            int value = 4;

            // x方向は、3パターン
            if (position.X + move.X < -FLOOR_VERTEX_VALUE_MAX)
            {
                value--;
            }
            else if (position.X + move.X > FLOOR_VERTEX_VALUE_MAX)
            {
                value++;
            }

            // z方向は、3パターン
            if (position.Z + move.Z < -FLOOR_VERTEX_VALUE_MAX)
            {
                value -= MAP_ROW_AND_COLUMN_MAX;
            }
            else if (position.Z + move.Z > FLOOR_VERTEX_VALUE_MAX)
            {
                value += MAP_ROW_AND_COLUMN_MAX;
            }

            return value;
        }
        #endregion
      
        #region 画面から端
        /// <summary>
        /// 移動の画面の端の判定
        /// </summary>
        public void CheckWorldEnd(Vector3 position, ref Vector3 move)
        {
            // 移動しようとしている位置より画面からはみ出ないように補正
            if (position.X + move.X > MOVABLE_POS_MAX)
            {
                move.X = MOVABLE_POS_MAX - position.X;
            }
            else if (position.X + move.X < MOVABLE_POS_MIN)
            {
                move.X = MOVABLE_POS_MIN - position.X;
            }

            // 移動しようとしている位置より画面からはみ出ないように補正
            if (position.Z + move.Z > MOVABLE_POS_MAX)
            {
                move.Z = MOVABLE_POS_MAX - position.Z;
            }
            else if (position.Z + move.Z < MOVABLE_POS_MIN)
            {
                move.Z = MOVABLE_POS_MIN - position.Z;
            }
        }
        #endregion

        /// <summary>
        /// 表面から法線に垂直に線を引いた時に、始点との内積が同じ意味だったらOK
        /// </summary>
        private bool CheckFrontFace(Vector3 point, 
            Vector3 polygonPoint, Vector3 polygonNormal)
        {
            // 初期化
            bool value = false;

            // 内積を求める
            float dot1 = Vector3.Dot(polygonNormal, point);
            float dot2 = Vector3.Dot(polygonNormal, polygonPoint);

            // 判定
            if(dot1 - dot2 == 0)
            {
                value = true;
            }
            else if(dot1 - dot2 > 0)
            {
                value = true;
            }

            return value;
        }

        #region 新しい床の当たり判定
        public bool CollisionCheckFloor(Vector3 position, Vector3 move, 
            int indexNumber, out float posY)
        {
            // Stays true when no triangle contains the point, in which case posY is left at 0.
            bool value = true;

            // ポリゴンビューを取得
            int meshNum = GetMeshNumber(position, move);

            int i = 0;

            // The vertices are read in model space, so position has to be in the tile's local
            // frame, as ConvertInfoForCollisionCheck produces.
            ModelMeshPart polygonView = mapArray[indexNumber].FloorModel.Meshes[meshNum].MeshParts[i];

            // 使う変数の宣言
            VertexPositionNormal[] vertices = new VertexPositionNormal[polygonView.VertexBuffer.VertexCount];
            polygonView.VertexBuffer.GetData<VertexPositionNormal>(vertices);

            // インデックスバッファを取得
            short[] indices = new short[polygonView.IndexBuffer.IndexCount];
            // Reads the whole index buffer as 16-bit indices, shared by all of the floor's meshes.
            polygonView.IndexBuffer.GetData<short>(indices);

            // 床の上下(Y)を初期化
            posY = 0.0f;

            // 次のポリゴンに行く直前のインデックス情報を取得する
            int endIndex = indices.Length;

            // 4つ目じゃないなら
            if ((meshNum + 1) != mapArray[indexNumber].FloorModel.Meshes.Count)
            {
                // 現在4マスになるポリゴンの数が、どこをさしているのかを代入
                endIndex = mapArray[indexNumber].FloorModel.Meshes[meshNum + 1].MeshParts[0].StartIndex;
            }

            #region 26インデックスから51インデックス
            // オフセットを計算する
            i = polygonView.StartIndex;

            // 条件を足っぽくして、インデックスを3ずつ回す
            for (; i < endIndex; i += 3)
            {
                // 三角形のポリゴン
                TriPolygon p = new TriPolygon(
                    vertices[indices[i + 0] + polygonView.VertexOffset].Position,
                    vertices[indices[i + 1] + polygonView.VertexOffset].Position,
                    vertices[indices[i + 2] + polygonView.VertexOffset].Position
                    );

                // ポリゴンの上に移動後の自分の位置があるか
                if (CheckInTriangle(position, p, 
                    vertices[indices[i] + polygonView.VertexOffset].Normal))
                {
                    // posY is the dot product of the triangle normal with (Vertex0 - position).
                    // With normal (0, 1, 0), Vertex0.Y = 0.3 and position.Y = 0, posY is 0.3.
                    posY = Vector3.Dot(vertices[indices[i] + polygonView.VertexOffset].Normal, p.Vertex0 - position);

                    // あたっていないなら
                    if (posY >= -5.0f)
                    {
                        break;
                    }
                    else
                    {
                        value = false;
                        break;
                    }
                }
            }
            #endregion

            return value;
        }

        /// <summary>
        /// どのメッシュが指定の位置に該当するか
        /// </summary>
        private int GetMeshNumber(Vector3 position, Vector3 move)
        {
            // Quarter 0 is X < 0, Z < 0; 1 is X ≥ 0, Z < 0; 2 is X < 0, Z ≥ 0; 3 is both ≥ 0. Zero
            // counts as positive, so (2, 0, -1) gives 1.
            int value = 0;

            // x方向は、3パターン
            if (position.X + move.X >= 0)
            {
                value++;
            }

            // z方向は、3パターン
            if (position.Z + move.Z >= 0)
            {
                value += 2;
            }

            return value;
        }

        /// <summary>
        /// ３角形のポリゴンの中に書かれている場所に
        /// 指定の場所があるか確認
        /// </summary>
        private bool CheckInTriangle(Vector3 pos, TriPolygon tri, Vector3 normal)
        {
            // 三角形の外積計算用
            Vector3[] vecseg = new Vector3[3];
            Vector3[] vecseg2 = new Vector3[3];

            vecseg[0] = tri.Vertex1 - tri.Vertex0;
            vecseg[1] = tri.Vertex2 - tri.Vertex1;
            vecseg[2] = tri.Vertex0 - tri.Vertex2;

            vecseg2[0] = pos - tri.Vertex0;
            vecseg2[1] = pos - tri.Vertex1;
            vecseg2[2] = pos - tri.Vertex2;

            // Tests each edge with the 2D cross product in the XZ plane. Any negative result means
            // the point is outside, and a zero result on an edge still counts as inside. With
            // vertices (0, 0, 0), (1, 0, 0), (0, 0, 1), the point (0.2, y, 0.2) gives 0.2, 0.6 and
            // 0.2, so it is inside. The same triangle with reversed winding rejects it.
            for (int j = 0; j < vecseg.Length; j++)
            {
                vecseg[j].Y = 0;
                vecseg2[j].Y = 0;
                if ((vecseg[j].X * vecseg2[j].Z) - (vecseg[j].Z * vecseg2[j].X) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region 位置情報
        /// <summary>
        /// 追加した人たちのために
        /// 位置を返すんだぜぇ
        /// </summary>
        public void GetExtraPositions(ref Vector3[] positions)
        {
            // Fills slots 0 to 23 with fixed world positions, so the array needs at least 24
            // elements. Slots 0 to 7 lie in the -Z row of tiles (Z below -5), 8 to 14 in the
            // middle row and 15 to 23 in the +Z row.
            positions[0] = new Vector3(-10.5f, 0, -8.5f);
            positions[1] = new Vector3(-7.5f, 0, -7.0f);
            positions[2] = new Vector3(-3.5f, 0, -11.5f);
            positions[3] = new Vector3(2.0f, 0, -9.0f);
            positions[4] = new Vector3(3.0f, 0, -13.5f);
            positions[5] = new Vector3(8.5f, 0, -12.5f);
            positions[6] = new Vector3(9.5f, 0, -10.0f);
            positions[7] = new Vector3(12.5f, 0, -8.0f);

            positions[8] = new Vector3(-13.0f, 0, 2.5f);
            positions[9] = new Vector3(-6.5f, 0, -1.5f);
            positions[10] = new Vector3(-2.0f, 0, 3.0f);
            positions[11] = new Vector3(3.0f, 0, 1.0f);
            positions[12] = new Vector3(5.5f, 0, -0.5f);
            positions[13] = new Vector3(14.0f, 0, 4.5f);
            positions[14] = new Vector3(12.5f, 0, -1.5f);

            positions[15] = new Vector3(-12.0f, 0, 8.5f);
            positions[16] = new Vector3(-14.0f, 0, 12.5f);
            positions[17] = new Vector3(-4.0f, 0, 6.0f);
            positions[18] = new Vector3(-1.0f, 0, 11.0f);
            positions[19] = new Vector3(2.0f, 0, 10.0f);
            positions[20] = new Vector3(6.0f, 0, 7.0f);
            positions[21] = new Vector3(8.0f, 0, 11.0f);
            positions[22] = new Vector3(11.0f, 0, 5.5f);
            positions[23] = new Vector3(13.0f, 0, 13.0f);
        }
        #endregion
    }
}
