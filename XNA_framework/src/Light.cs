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
    /// ライト（光源）の座標及び向きを管理するクラス
    /// </summary>
    class Light
    {
        /// <summary>
        /// 拡散色
        /// </summary>
        Vector3 diffuseColor;
        
        /// <summary>
        /// 鏡面反射色
        /// </summary>
        Vector3 specularColor;
        
        /// <summary>
        /// 向き
        /// </summary>
        Vector3 direction;

        /// <summary>
        /// 拡散色プロパティの取得
        /// </summary>
        public Vector3 DiffuseColor
        {
            get { return diffuseColor; }
        }

        /// <summary>
        /// 鏡面反射色プロパティの取得
        /// </summary>
        public Vector3 SpecularColor
        {
            get { return specularColor; }
        }

        /// <summary>
        /// 向きプロパティの取得
        /// </summary>
        public Vector3 Direction
        {
            get { return direction; }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Light()
        {
        }

        /// <summary>
        /// オーバーロードコンストラクタ
        /// </summary>
        /// <param name="diffuse">拡散色</param>
        /// <param name="specular">鏡面反射色</param>
        /// <param name="dir">向き</param>
        public Light(Vector3 diffuse, Vector3 specular, Vector3 dir)
        {
            // The direction is stored exactly as given and is not normalized, so callers must pass
            // the vector in the form the shader expects.
            diffuseColor = diffuse;
            specularColor = specular;
            direction = dir;
        }
    }
}
