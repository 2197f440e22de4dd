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
    /// double型に変更したVector3構造体
    /// </summary>
    struct Vector3Double
    {
        /// <summary>
        /// x成分
        /// </summary>
        double x;
        
        /// <summary>
        /// y成分
        /// </summary>
        double y;
        
        /// <summary>
        /// z成分
        /// </summary>
        double z;

        /// <summary>
        /// x成分プロパティの取得・設定
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// y成分プロパティの取得・設定
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// z成分プロパティの取得・設定
        /// </summary>
        public double Z
        {
            get { return z; }
            set { z = value; }
        }

        /// <summary>
        /// 0が入ったVector3構造体プロパティの取得
        /// </summary>
        public Vector3Double Zero
        {
            // This is an instance property, so a value is needed to reach it. Every read returns a
            // new zero vector.
            get { return new Vector3Double(0, 0, 0); }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="x">x成分</param>
        /// <param name="y">y成分</param>
        /// <param name="z">z成分</param>
        public Vector3Double(double x, double y, double z)
        {
            // The fields hold doubles, unlike Vector3, so angles can build up without float
            // rounding. Camera keeps its axis angles in this type.
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
