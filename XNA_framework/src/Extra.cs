/*
 * Holds one non-player avatar: its gamer tag, avatar description and renderer, a target status,
 * and a one-shot animation clock. SetAnimation picks an animation number and length and rewinds
 * the clock. UpdateAnimation is then called each frame and advances the clock until it stops at
 * the length, which IsStopAnimation reports.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace XNA_framework
{
    // 追加キャラクタークラス
    class Extra : Human
    {
        // 現在のターゲットの状態
        int targetState;

        // アニメーション番号
        int animationNumber;
        // 現在の位置
        TimeSpan currentPosition;
        // アニメーションの秒数
        TimeSpan animationLength;

        // プロパティ
        public int TargetState {
            get { return targetState; }
        }
        // アニメーション番号
        public int AnimationNumber {
            get { return animationNumber; }
            set { animationNumber = value; }
        }
        // 現在の位置
        public TimeSpan CurrentPosition {
            get { return currentPosition; }
        }
        // アニメーションの秒数
        public TimeSpan AnimationLength {
            set { animationLength = value; }
        }

        // コンストラクタ
        public Extra( string tag, AvatarDescription desc )
        {
            // ゲーマータグ
            gamerTag = tag;
            // アバター表現
            description = desc;
            // アバター設定
            renderer = new AvatarRenderer( description );
            
            // ターゲットの状態
            targetState = TargetStates.normal;
            
            // アニメーション情報
            animationNumber = 0;
            currentPosition = new TimeSpan( 0L );
            animationLength = new TimeSpan( 0L );
        }
        // アニメーションを変更
        public void SetAnimation( int number, TimeSpan length )
        {
            animationNumber = number;
            currentPosition = new TimeSpan( 0L );
            animationLength = length;
        }
        // ターゲットを「有り」に設定
        public void SetTargetStateCan() {
            targetState = TargetStates.normal;
        }
        // ターゲットを「設定中」に設定
        public void SetTargetStateSetting() {
            // Statuses 1 and 2 are written as raw numbers here, while the constructor and
            // SetTargetStateCan use TargetStates.normal.
            targetState = 1;
        }
        // ターゲットを「居ない」に設定
        public void SetTargetStateCannot() {
            targetState = 2;
        }
        // テスト
        public bool IsStopAnimation() {
            // Also true before any SetAnimation, since both times start at zero, and true at once
            // after SetAnimation with a zero length.
            if ( currentPosition == animationLength ) {
                return true;
            }
            return false;
        }
        // アニメーション更新
        public override bool UpdateAnimation(GameTime gameTime)
        {
            bool moFlag = false;
            // Advances only while unfinished and clamps at the end. Example: length 1.0 s,
            // position 0.99 s and 0.0167 s elapsed give 1.0067 s, so the position becomes 1.0 s
            // and false is returned. Later calls return false without advancing.
            if ( currentPosition != animationLength ) {
                currentPosition = currentPosition.Add( gameTime.ElapsedGameTime );
                if ( currentPosition < animationLength ) {
                    moFlag = true;
                } else {
                    currentPosition = animationLength;
                }
            }
            return moFlag;
        }
    }
}
