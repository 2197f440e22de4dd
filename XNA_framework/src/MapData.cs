/*
 * Turns four vertices of one quad into two triangles and keeps a single normal for the whole quad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace XNA_framework
{
    /// <summary>
    /// マップデータ構造体
    /// </summary>
    struct MapData
    {
        /// <summary>
        /// ポリゴン0
        /// </summary>
        TriPolygon triPolygon0;
        
        /// <summary>
        /// ポリゴン1
        /// </summary>
        TriPolygon triPolygon1;
        
        /// <summary>
        /// 法線
        /// </summary>
        Vector3 normal;

        /// <summary>
        /// ポリゴン0プロパティの取得
        /// </summary>
        public TriPolygon TriPolygon0
        {
            get { return triPolygon0; }
        }

        /// <summary>
        /// ポリゴン1プロパティの取得
        /// </summary>
        public TriPolygon TriPolygon1
        {
            get { return triPolygon1; }
        }

        /// <summary>
        /// 法線プロパティの取得
        /// </summary>
        public Vector3 Normal
        {
            get { return normal; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="vpnct">頂点座標の保存先</param>
        public MapData(VertexPositionNormalColorTexture[] vpnct)
        {
            // Needs at least four vertices, or indexing throws. Triangle 0 uses vertices 0, 1 and
            // 2, and triangle 1 uses 0, 3 and 1, so the two share the edge from vertex 0 to vertex
            // 1.
            triPolygon0 =
                new TriPolygon(vpnct[0].Position, vpnct[1].Position, vpnct[2].Position);
            triPolygon1 =
                new TriPolygon(vpnct[0].Position, vpnct[3].Position, vpnct[1].Position);
            // Only vertex 0's normal is kept, so the quad is treated as flat and the normals on
            // vertices 1 to 3 are ignored.
            normal = vpnct[0].Normal;
        }
    }
}
