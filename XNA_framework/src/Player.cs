/*
 * Drives the player's avatar. LoadContent builds a two-slot animation table: a stand preset and a
 * run clip loaded from content. Each frame, Calculate turns stick and d-pad input into a camera
 * yaw, a facing angle and a movement step. Movement lags one call: Calculate first adds the
 * previous move to the position and collision box, then computes a new move, which callers add to
 * Position for the camera and model. currentType selects the entry that CustomAnimation returns
 * and UpdateAnimation advances, so LoadContent must run before either.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

using CustomAvatarAnimation;

namespace XNA_framework
{
    // プレイヤークラス
    class Player : Human
    {
        // 2πと1/2π
        const double TWO_PI = 2.0f * Math.PI;
        /// <summary>
        /// Kept as double so angle wrapping against Math.PI stays in double precision; only TWO_PI
        /// is used.
        /// </summary>
        const double HALF_PI = ( 1.0f / 2.0f ) * Math.PI;

        // カメラ方向ベクトルのy軸回転角度
        double cameraPosRotateY;

        // アニメーションコンテナ
        IAvatarAnimation[] animations;

        // 現在のアニメーション
        AnimationType currentType;

        // プロパティ
        public double CameraPosRotateY {
            get { return cameraPosRotateY; }
            set { cameraPosRotateY = value; }
        }
        // アニメーションの取得
        public IAvatarAnimation CustomAnimation {
            get {
                return animations[(int)currentType];
            }
        }

        // コンストラクタ
        public Player()
        {
            // カメラ方向ベクトルのy軸回転角度
            cameraPosRotateY = 0;

            // 現在のアニメーションを設定
            currentType = AnimationType.Stand;
        }
        // コンテンツの読み込み
        public void LoadContent(ContentManager cm)
        {
            // アニメーションを読み込む
            animations = new IAvatarAnimation[2];
			
			// 立ちモーション
			animations[(int)AnimationType.Stand] = new AvatarAnimation(AvatarAnimationPreset.Stand0 );
			
			// 走りモーション
            CustomAvatarAnimationData run = cm.Load<CustomAvatarAnimationData>( "Motions\\run" );
			// The table has two slots indexed by casting AnimationType, so Stand and Run must cast
			// to 0 and 1.
			animations[(int)AnimationType.Run] = new CustomAvatarAnimationPlayer( run.Name, run.Length, run.Keyframes, run.ExpressionKeyframes );
        }
        // 初期化
        public override void Initialize(Vector3 pos, double direct, int indexNum)
        {
            // After the base setup, the camera yaw is set to the same angle as the given
            // direction.
            base.Initialize(pos, direct, indexNum);

            // カメラ方向ベクトルのy軸回転角度
            cameraPosRotateY = direct;
        }
        // アバターを設定
        public void SetAvatar(AvatarDescription desc)
        {
            // アバター表現
            description = desc;
            // アバター設定
            renderer = new AvatarRenderer(description);
        }
        // 計算処理
        public void Calculate(GameTime gameTime, InputInfo inputInfo)
        {
            // ポジションの更新
            position += move;
            bodyCollision.Min += move;
            bodyCollision.Max += move;
            move = Vector3.Zero;

            // カメラ方向ベクトルのy軸回転角度
            cameraPosRotateY -= inputInfo.StateRStickX / 50.0f;
            // 0 <= cameraPosRotateY < 2π
            if ( cameraPosRotateY >= TWO_PI ) {
                // The right stick turns the camera by StateRStickX / 50 radians per call, 0.02 for
                // a value of 1. One correction by 2π is enough while each step is smaller than 2π.
                cameraPosRotateY -= TWO_PI;
            } else if ( cameraPosRotateY < 0 ) {
                cameraPosRotateY += TWO_PI;
            }
			// 逆転角度
			double reverseCameraPosRotateY = cameraPosRotateY + Math.PI;
            // 0 <= reverseCameraPosRotateY < 2π
			if (reverseCameraPosRotateY >= TWO_PI) {
				// The opposite angle: yaw 4.0 gives 7.14, which wraps to about 0.858. Movement is
				// rotated by it.
				reverseCameraPosRotateY -= TWO_PI;
			} else if (reverseCameraPosRotateY < 0) {
				reverseCameraPosRotateY += TWO_PI;
			}
			
            // 移動量を更新する
            Vector3 vec = new Vector3( -inputInfo.StateLStickX, 0, inputInfo.StateLStickY );
            // 十字ボタンのチェック
            if ( vec.Length() < 0.5f ) {
                // 8方向にレバーが入ったとみなす
                if ( inputInfo.PressRCount > 0 ) {
                    // ←ボタンが押されている場合
                    vec.X = -1;
                } else if ( inputInfo.PressLCount > 0 ) {
                    // →ボタンが押されている場合
                    vec.X = 1;
                }
                // D-pad fallback, used only when the stick is short of 0.5. PressRCount gives X =
                // -1, matching the negated stick X above.
                if ( inputInfo.PressUCount > 0 ) {
                    // ↑ボタンが押されている場合
                    vec.Z = 1;
                } else if ( inputInfo.PressDCount > 0 ) {
                    // ↓ボタンが押されている場合
                    vec.Z = -1;
                }
                // A diagonal such as (1, 0, 1) is scaled to about (0.707, 0, 0.707), so it is no
                // faster than a straight press.
                if ( vec.X != 0 && vec.Z != 0 ) {
                    // 単位化
                    vec.Normalize();
                }
            }
            // 移動量を更新
            if ( vec.Length() >= 0.5f ) {
                // カメラ方向ベクトルのy軸回転により3次元化
                Vector3 v = Vector3.TransformNormal( vec, Matrix.CreateRotationY( ( float )reverseCameraPosRotateY ) );
                // 移動量
				move = v / 25;
                
                // 走りメーションの設定
                currentType = AnimationType.Run;

                // 3次元化の前に方向ベクトルを単位化する方法もある
                vec.Normalize();
                // ｚ軸となす角を求める
                direction = Math.Acos( vec.Z / Math.Sqrt( vec.X * vec.X + vec.Z * vec.Z ) );
                // Before this, move was set to the rotated input divided by 25, which is 0.04
                // units per call for full input, and Run was selected without rewinding. Acos of Z
                // over length gives 0 to π from the Z axis, and negative X mirrors that to π to
                // 2π.
                if ( vec.X < 0 ) {
                    direction = TWO_PI - direction;
                }
                // Adding the opposite camera angle and π gives a world facing. Example:
                // straight-forward input gives 0, and with yaw 4.0 the opposite angle 0.858 plus π
                // is about 4.0, so the player faces along the camera yaw.
                direction += reverseCameraPosRotateY + Math.PI;
                if ( direction >= TWO_PI ) {
                    direction -= TWO_PI;
                } else if ( direction < 0 ) {
                    direction += TWO_PI;
                }
            } else if ( currentType == AnimationType.Run ) {
                // 立ちモーションの設定
                PlayAnimation( AnimationType.Stand );
            }
        }
        /// <summary>
        /// Makes the same position and camera-yaw update as the other overload but reads no
        /// movement input. move therefore stays zero, and the player can only turn the camera until
        /// the other overload is used.
        /// </summary>
        public void Calculate(InputInfo inputInfo) {
            // ポジションの更新
            position += move;
            bodyCollision.Min += move;
            bodyCollision.Max += move;
            move = Vector3.Zero;

            // カメラ方向ベクトルのy軸回転角度
            cameraPosRotateY -= inputInfo.StateRStickX / 50.0f;
            // 0 <= cameraPosRotateY < 2π
            if ( cameraPosRotateY >= TWO_PI ) {
                cameraPosRotateY -= TWO_PI;
            } else if ( cameraPosRotateY < 0 ) {
                cameraPosRotateY += TWO_PI;
            }
			// 逆転角度
			double reverseCameraPosRotateY = cameraPosRotateY + Math.PI;
            // 0 <= reverseCameraPosRotateY < 2π
			if (reverseCameraPosRotateY >= TWO_PI) {
				reverseCameraPosRotateY -= TWO_PI;
			} else if (reverseCameraPosRotateY < 0) {
				reverseCameraPosRotateY += TWO_PI;
			}
        }
        // アニメーションを立ちモーションに変更
        public void MotionStand() {
            PlayAnimation(AnimationType.Stand);
        }
        // アニメーションを更新
        public override bool UpdateAnimation(GameTime gameTime)
        {
            // アニメーションを更新
            animations[(int)currentType].Update(gameTime.ElapsedGameTime, true);
            // The clip is updated with looping on, so it never ends and false is returned on every
            // call.
            return false;
        }

        // アニメーションの設定
        private void PlayAnimation(AnimationType animation)
        {
            // Rewinds the chosen clip before switching, so returning to standing always starts
            // Stand from its beginning. The run branch in Calculate sets currentType directly and
            // does not rewind.
            animations[(int)animation].CurrentPosition = TimeSpan.Zero;
            currentType = animation;
        }
    }
}
