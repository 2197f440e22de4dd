/*
 * Holds a camera's position, its look-at target and two rotation angles in radians. AddAngleAxisX
 * and AddAngleAxisY scale an input by 1/20 and wrap the result into 0..2π, and the X angle is also
 * kept within π/6 above or below zero. Calculate does not use those angles. It places the camera
 * 2.5 units from a given point, along the Z axis turned by rotateY and 1.5 units up, and aims it
 * at the point raised by 1.0. The three-argument constructor binds Calc to CalcManual, which turns
 * the angles into a target one unit away from the position.
 */
using System;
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
    /// カメラの座標及び向きを管理するクラス
    /// </summary>
    class Camera
    {
        /// <summary>
        /// πの2倍
        /// </summary>
        const double TWO_PI = 2 * Math.PI;
        
        /// <summary>
        /// x軸回転の場合の上限値
        /// </summary>
        const double ANGLE_AXIS_X_TOP = Math.PI / 6;
        
        /// <summary>
        /// x軸回転の場合の下限値
        /// </summary>
        const double ANGLE_AXIS_X_BOTTOM = TWO_PI * 11 / 12;
        
        /// <summary>
        /// x軸回転での角度の除数
        /// </summary>
        const double AXIS_ANGLE_X_DIVIDE = 20.0;
        
        /// <summary>
        /// y軸回転での角度の除数
        /// </summary>
        const double AXIS_ANGLE_Y_DIVIDE = 20.0;

        /// <summary>
        /// メソッドのデリゲート
        /// </summary>
        /// <returns>処理終了:0</returns>
        delegate int delegateCalc();
        
        /// <summary>
        /// メソッドのデリゲート
        /// </summary>
        delegateCalc Calc;

        Vector3 position;
        Vector3 target;
        /// <summary>
        /// X tilts the target up or down and Y turns it around the vertical axis, as CalcManual
        /// uses them; after either AddAngle method both stay in 0..2π.
        /// </summary>
        Vector3Double axisAngle;

        /// <summary>
        /// 位置プロパティの取得・設定
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// 向きプロパティの取得・設定
        /// </summary>
        public Vector3 Target
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// XY方向への角度プロパティの取得
        /// </summary>
        public Vector3Double AxisAngle
        {
            // Vector3Double is a struct, so this returns a copy; changing that copy leaves the
            // camera unchanged, and only the AddAngle methods alter the stored angles.
            get { return axisAngle; }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public Camera()
        {
        }

        /// <summary>
        /// オーバーロードコンストラクタ
        /// </summary>
        /// <param name="pos">カメラ位置</param>
        /// <param name="lookAt">カメラ方向</param>
        /// <param name="angle">XY方向への角度</param>
        public Camera(Vector3 pos, Vector3 lookAt, Vector3Double angle)
        {
            position = pos;
            target = lookAt;
            axisAngle = angle;
            Calc = new delegateCalc(CalcManual);
        }

        /// <summary>
        /// x軸のカメラ位置の移動
        /// </summary>
        /// <param name="degree">増加減の角度</param>
        public void AddAngleAxisX(double degree)
        {
            // Example: X = 0.1 and degree = 10 give 0.6, which is above π/6 (about 0.524), so the
            // clamp below sets X to 0.524.
            axisAngle.X += degree / AXIS_ANGLE_X_DIVIDE;
            if (axisAngle.X < 0)
            {
                do
                {
                    axisAngle.X += TWO_PI;
                } while (axisAngle.X < 0);
            }
            else if (axisAngle.X > TWO_PI)
            {
                do
                {
                    axisAngle.X -= TWO_PI;
                } while (axisAngle.X > TWO_PI);
            }

            // ハの字に開いている腕みたいに上下ともに90度を超えると
            // カメラの向きを定義できなくなる
            if (axisAngle.X < Math.PI)
            {
                if (axisAngle.X > ANGLE_AXIS_X_TOP)
                {
                    axisAngle.X = ANGLE_AXIS_X_TOP;
                }
            }
            else if (axisAngle.X < ANGLE_AXIS_X_BOTTOM)
            {
                // Angles from π up to 11π/6 (about 5.760) are pushed to 11π/6, which is π/6 below
                // zero. Example: X = 0 and degree = -20 give -1, which wraps to 5.283 and is then
                // set to 5.760.
                axisAngle.X = ANGLE_AXIS_X_BOTTOM;
            }
        }

        /// <summary>
        /// y軸のカメラ位置の移動
        /// </summary>
        /// <param name="degree">増加減の角度</param>
        public void AddAngleAxisY(double degree)
        {
            axisAngle.Y += degree / AXIS_ANGLE_Y_DIVIDE;
            if (axisAngle.Y < 0)
            {
                do
                {
                    axisAngle.Y += TWO_PI;
                } while (axisAngle.Y < 0);
            }
            else if (axisAngle.Y > TWO_PI)
            {
                do
                {
                    axisAngle.Y -= TWO_PI;
                } while (axisAngle.Y > TWO_PI);
            }
        }

        /// <summary>
        /// カメラ処理
        /// </summary>
        /// <param name="pos">カメラ位置</param>
        /// <param name="rotateY">ｙ軸回転の角度</param>
        public void Calculate(Vector3 pos, double rotateY)
        {
            // TransformNormal applies only the rotation, so (0, 0, 2.5) is turned about Y.
            // Example: pos = (10, 0, 0) and rotateY = π/2 give an offset of (2.5, 0, 0), a
            // position of (12.5, 1.5, 0) and a target of (10, 1, 0).
            position = Vector3.TransformNormal(Vector3.UnitZ * 2.5f,
                                               Matrix.CreateRotationY((float)rotateY));
            position += pos;
            position.Y += 1.5f;
            target = pos;
            target.Y += 1.0f;
        }

        /// <summary>
        /// 使われていないが一応残しておくメソッド
        /// </summary>
        /// <returns>処理終了:0</returns>
        int CalcManual()
        {
            // The Y angle sets the horizontal direction through sin and cos, and the X angle
            // raises the target by its sine, so the result depends on position already being set.
            target.X = position.X + (float)Math.Sin(axisAngle.Y);
            target.Y = position.Y + (float)Math.Sin(axisAngle.X);
            target.Z = position.Z + (float)Math.Cos(axisAngle.Y);

            return 0;
        }
    }
}
