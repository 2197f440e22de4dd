/*
 * Plain data holder for one placed object: a kind number, a world position, a rotation angle and
 * an identifying index. All four are read and written through properties with no checks. The
 * constructor starts every value at zero, which is kind 0 at the origin with angle 0.
 */
using System;
using Microsoft.Xna.Framework;

namespace XNA_framework
{
    // オブジェットクラス
    class Objet
    {
        // オブジェットの種類
        // 0 モブ、大人、スモール
        // 1 モブ、大人、ラージ
        // 2 モブ、子供、スモール
        // 3 モブ、子供、ラージ
        // 4 サンタ、大人、スモール
        // 5 サンタ、大人、ラージ
        // 6 サンタ、子供、スモール
        // 7 サンタ、子供、ラージ
        int type;
        // モデルの位置
        Vector3 position;
        // モデルの回転角度
        double direction;
        // モデルの識別番号
        int indexNumber;

        // プロパティ
        public int Type {
            get { return type; }
            set { type = value; }
        }
        public Vector3 Position {
            get { return position; }
            set { position = value; }
        }
        public double Direction {
            get { return direction; }
            set { direction = value; }
        }
        public int IndexNumber {
            get { return indexNumber; }
            set { indexNumber = value; }
        }

        public Objet()
        {
            type = 0;
            position = Vector3.Zero;
            direction = 0.0d;
            indexNumber = 0;
        }
    }
}
