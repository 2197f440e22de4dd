/*
 * Plain holder for a map's world position and three models: the floor, the walls with ceiling, and
 * a separate wall model kept for collision checks. It has no logic, and every field starts as null
 * or zero until it is filled through the setters.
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
    /// マップのモデルデータを管理するクラス
    /// </summary>
    class Map
    {
        /// <summary>
        /// マップの座標
        /// </summary>
        Vector3 pos;
        
        /// <summary>
        /// 床
        /// </summary>
        Model floorModel;
        
        /// <summary>
        /// 壁と天井
        /// </summary>
        Model wallDisplayModel;
        
        /// <summary>
        /// マップの当たり判定用モデルデータ
        /// </summary>
        Model wallCollisionModel;

        /// <summary>
        /// マップの座標プロパティの取得・設定
        /// </summary>
        public Vector3 Position
        {
            // Setting this does not transform any of the models inside this class.
            get { return pos; }
            set { pos = value; }
        }

        /// <summary>
        /// 床プロパティの取得・設定
        /// </summary>
        public Model FloorModel
        {
            get { return floorModel; }
            set { floorModel = value; }
        }

        /// <summary>
        /// 壁と天井プロパティの取得・設定
        /// </summary>
        public Model WallDisplayModel
        {
            get { return wallDisplayModel; }
            set { wallDisplayModel = value; }
        }

        /// <summary>
        /// マップの当たり判定用モデルデータプロパティの取得・設定
        /// </summary>
        public Model WallCollisionModel
        {
            // Kept separate from WallDisplayModel, so the meshes used for drawing and the meshes
            // used for hit tests can be replaced independently.
            get { return wallCollisionModel; }
            set { wallCollisionModel = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Map()
        {
        }
    }
}
