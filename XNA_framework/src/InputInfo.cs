/*
 * Tracks one controller's input frame by frame. Update, called once per frame, reads the gamepad
 * for the stored player index and shifts each stick axis into its previous value. It also counts,
 * for each button, how many consecutive frames it has been held. Callers tell a fresh press from a
 * hold by a count of exactly 1, and a fresh stick tilt by the Now methods, which compare current
 * and previous axis values against a 0.5 threshold. When the pad is disconnected, all counts and
 * current stick values drop to zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XNA_framework
{
    internal class InputInfo
    {
        /// <summary>
        /// Stick axes range from -1 to 1; a tilt counts only beyond 0.5 in either direction.
        /// </summary>
        private const float STICK_THRESHOLD_VALUE = 0.5f;

        // 取得している種軸のプレイヤー
        private PlayerIndex playerIndex;

        // プレイヤーの入力した状態にまつわる変数
        private float stateLStickX;
        /// <summary>
        /// Each prev field holds the axis value from the Update before, which lets the Now methods
        /// fire on one frame only.
        /// </summary>
        private float prevStateLStickX;
        private float stateLStickY;
        private float prevStateLStickY;

        private float stateRStickX;
        private float prevStateRStickX;
        private float stateRStickY;
        private float prevStateRStickY;

        /// <summary>
        /// Each count is 0 while released, 1 on the first frame pressed, and grows by one per held
        /// frame; it drops back to 0 on release.
        /// </summary>
        private int pressUCount;
        private int pressDCount;
        private int pressLCount;
        private int pressRCount;
        private int pressACount;
        private int pressBCount;
        private int pressXCount;
        private int pressYCount;
        private int pressLBCount;
        private int pressRBCount;
        private int pressSTCount;
        private int pressBKCount;

        public PlayerIndex PlayerIndex
        {
            get { return this.playerIndex; }
        }

        public float StateLStickX
        {
            get { return this.stateLStickX; }
        }

        public float StateLStickY
        {
            get { return this.stateLStickY; }
        }

        public float StateRStickX
        {
            get { return this.stateRStickX; }
        }

        public float StateRStickY
        {
            get { return this.stateRStickY; }
        }

        public int PressUCount
        {
            get { return this.pressUCount; }
        }

        public int PressDCount
        {
            get { return this.pressDCount; }
        }

        public int PressLCount
        {
            get { return this.pressLCount; }
        }

        public int PressRCount
        {
            get { return this.pressRCount; }
        }

        public int PressACount
        {
            get { return this.pressACount; }
        }

        public int PressBCount
        {
            get { return this.pressBCount; }
        }

        public int PressXCount
        {
            get { return this.pressXCount; }
        }

        public int PressYCount
        {
            get { return this.pressYCount; }
        }

        public int PressLBCount
        {
            get { return this.pressLBCount; }
        }

        public int PressRBCount
        {
            get { return this.pressRBCount; }
        }

        public int PressSTCount
        {
            get { return this.pressSTCount; }
        }

        public int PressBKCount
        {
            get { return this.pressBKCount; }
        }

        // 直前まで左方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateLStickLeftNow()
        {
            // True only on the frame the X axis first goes below -0.5. Example: prev -0.2 and now
            // -0.7 gives true; the next frame, with now -0.8 and prev -0.7, gives false.
            if ((this.stateLStickX < -STICK_THRESHOLD_VALUE)
                && (this.prevStateLStickX >= -STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで右方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateLStickRightNow()
        {
            if ((this.stateLStickX > STICK_THRESHOLD_VALUE)
                && (this.prevStateLStickX <= STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで上方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateLStickUpNow()
        {
            // Stick up is positive Y; the crossing test mirrors the X case.
            if ((this.stateLStickY > STICK_THRESHOLD_VALUE)
                && (this.prevStateLStickY <= STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで下方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateLStickDownNow()
        {
            if ((this.stateLStickY < -STICK_THRESHOLD_VALUE)
                && (this.prevStateLStickY >= -STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで左方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateRStickLeftNow()
        {
            // The same edge tests, applied to the right stick.
            if ((this.stateRStickX < -STICK_THRESHOLD_VALUE)
                && (this.prevStateRStickX >= -STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで右方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateRStickRightNow()
        {
            if ((this.stateRStickX > STICK_THRESHOLD_VALUE)
                && (this.prevStateRStickX <= STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで上方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateRStickUpNow()
        {
            if ((this.stateRStickY > STICK_THRESHOLD_VALUE)
                && (this.prevStateRStickY <= STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 直前まで下方向に入力されていなく、現在傾いている場合にtrue
        public Boolean IsStateRStickDownNow()
        {
            if ((this.stateRStickY < -STICK_THRESHOLD_VALUE)
                && (this.prevStateRStickY >= -STICK_THRESHOLD_VALUE))
            {
                return true;
            }

            return false;
        }

        // 取得するプレイヤー番号をセットする
        // playerIndex : 取得するプレイヤー番号
        public InputInfo(int playerIndex)
        {
            // まずはPlayerIndexを設定
            switch (playerIndex)
            {
                // Values outside 0 to 3 fall to default and leave the field at its default value,
                // PlayerIndex.One.
                case 0:
                    this.playerIndex = PlayerIndex.One;
                    break;
                case 1:
                    this.playerIndex = PlayerIndex.Two;
                    break;
                case 2:
                    this.playerIndex = PlayerIndex.Three;
                    break;
                case 3:
                    this.playerIndex = PlayerIndex.Four;
                    break;
                default:
                    break;
            }
        }

        // 毎フレームに1度行う入力状態のUpdate
        public void Update()
        {
            // Each call polls the pad and advances every count and prev value, so calling more
            // than once per frame would make them count calls rather than frames.
            GamePadState gamepadState = GamePad.GetState(playerIndex);

            // 取得しているコントローラーが接続されているかどうか
            // 未接続な場合、何も取得しないように
            if (gamepadState.IsConnected)
            {
                // 左スティック
                this.prevStateLStickX = this.stateLStickX;
                // Each prev value is copied before the new reading overwrites it.
                this.stateLStickX = gamepadState.ThumbSticks.Left.X;
                this.prevStateLStickY = this.stateLStickY;
                this.stateLStickY = gamepadState.ThumbSticks.Left.Y;

                // 右スティック
                this.prevStateRStickX = this.stateRStickX;
                this.stateRStickX = gamepadState.ThumbSticks.Right.X;
                this.prevStateRStickY = this.stateRStickY;
                this.stateRStickY = gamepadState.ThumbSticks.Right.Y;

                // 以下は押し放しを検知するためにカウンタで押している状態を取得する
                // 十字キー上
                if (gamepadState.DPad.Up == ButtonState.Pressed)
                {
                    // While held the count rises each frame; a release resets it to 0, so the next
                    // press reads 1 again.
                    this.pressUCount++;
                }
                else
                {
                    this.pressUCount = 0;
                }

                // 十字キー下
                if (gamepadState.DPad.Down == ButtonState.Pressed)
                {
                    this.pressDCount++;
                }
                else
                {
                    this.pressDCount = 0;
                }

                // 十字キー左
                if (gamepadState.DPad.Left == ButtonState.Pressed)
                {
                    this.pressLCount++;
                }
                else
                {
                    this.pressLCount = 0;
                }

                // 十字キー右
                if (gamepadState.DPad.Right == ButtonState.Pressed)
                {
                    this.pressRCount++;
                }
                else
                {
                    this.pressRCount = 0;
                }

                // Aボタン
                if (gamepadState.Buttons.A == ButtonState.Pressed)
                {
                    this.pressACount++;
                }
                else
                {
                    this.pressACount = 0;
                }

                // Bボタン
                if (gamepadState.Buttons.B == ButtonState.Pressed)
                {
                    this.pressBCount++;
                }
                else
                {
                    this.pressBCount = 0;
                }

                // Xボタン
                if (gamepadState.Buttons.X == ButtonState.Pressed)
                {
                    this.pressXCount++;
                }
                else
                {
                    this.pressXCount = 0;
                }

                // Yボタン
                if (gamepadState.Buttons.Y == ButtonState.Pressed)
                {
                    this.pressYCount++;
                }
                else
                {
                    this.pressYCount = 0;
                }

                // 左ショルダーボタン
                if (gamepadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    this.pressLBCount++;
                }
                else
                {
                    this.pressLBCount = 0;
                }

                // 右ショルダーボタン
                if (gamepadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    this.pressRBCount++;
                }
                else
                {
                    this.pressRBCount = 0;
                }

                // STARTボタン
                if (gamepadState.Buttons.Start == ButtonState.Pressed)
                {
                    // Start drives the pause toggle in GameTaskDetect, which acts only when this
                    // count is exactly 1.
                    this.pressSTCount++;
                }
                else
                {
                    this.pressSTCount = 0;
                }

                // BACKボタン
                if (gamepadState.Buttons.Back == ButtonState.Pressed)
                {
                    this.pressBKCount++;
                }
                else
                {
                    this.pressBKCount = 0;
                }
            }
            else
            {
                // A disconnected pad reads as nothing pressed and centred sticks.
                ClearPressCount();
            }
        }

        // 入力状態を保持している変数をクリア
        public void ClearPressCount()
        {
            // The previous stick values are left as they are here.
            this.stateLStickX = 0.0f;
            // Because prev values are kept, the first connected Update afterwards moves these
            // zeros into prev, so a stick already tilted on reconnect reads as a fresh tilt.
            this.stateLStickY = 0.0f;
            this.stateRStickX = 0.0f;
            this.stateRStickY = 0.0f;

            // With counts at 0, a button still held when the pad comes back reads 1 on the next
            // Update, as a fresh press.
            this.pressUCount = 0;
            this.pressDCount = 0;
            this.pressLCount = 0;
            this.pressRCount = 0;
            this.pressACount = 0;
            this.pressBCount = 0;
            this.pressXCount = 0;
            this.pressYCount = 0;
            this.pressLBCount = 0;
            this.pressRBCount = 0;
            this.pressSTCount = 0;
            this.pressBKCount = 0;
        }
    }
}
