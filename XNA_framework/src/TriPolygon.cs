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
    /// 三角ポリゴン構造体
    /// </summary>
    struct TriPolygon
    {
        /// <summary>
        /// 頂点0
        /// </summary>
        Vector3 vertex0;
        
        /// <summary>
        /// 頂点1
        /// </summary>
        Vector3 vertex1;
        
        /// <summary>
        /// 頂点2
        /// </summary>
        Vector3 vertex2;

        /// <summary>
        /// 頂点0プロパティの取得
        /// </summary>
        public Vector3 Vertex0
        {
            get { return vertex0; }
        }

        /// <summary>
        /// 頂点1プロパティの取得
        /// </summary>
        public Vector3 Vertex1
        {
            get { return vertex1; }
        }

        /// <summary>
        /// 頂点2プロパティの取得
        /// </summary>
        public Vector3 Vertex2
        {
            get { return vertex2; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="v0">頂点0</param>
        /// <param name="v1">頂点1</param>
        /// <param name="v2">頂点2</param>
        public TriPolygon(Vector3 v0, Vector3 v1, Vector3 v2)
        {
            // The vertices are only stored as given. Their winding order decides which side the
            // face points to, and this type never checks it.
            vertex0 = v0;
            vertex1 = v1;
            vertex2 = v2;
        }
    }
}
