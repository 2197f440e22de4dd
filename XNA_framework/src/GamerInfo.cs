/*
 * Stores one player's controller index together with the gamer profile signed in at that index; a
 * missing profile marks the player as a guest.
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
    /// ゲーマー情報の管理クラス
    /// </summary>
    class GamerInfo
    {
        /// <summary>
        /// プレイヤーインデックス
        /// </summary>
        PlayerIndex playerIndex;
        
        /// <summary>
        /// ゲストかどうか
        /// </summary>
        bool isGuest;
        
        /// <summary>
        /// サインインしているゲーマー
        /// </summary>
        SignedInGamer gamer;

        /// <summary>
        /// プレイヤーインデックスプロパティの取得
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
        
        /// <summary>
        /// ゲストプロパティの取得
        /// </summary>
        public bool IsGuest
        {
            get { return isGuest; }
        }

        /// <summary>
        /// サインインゲーマープロパティの取得
        /// </summary>
        public SignedInGamer Gamer
        {
            // Null when the player was created as a guest.
            get { return gamer; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="index">プレイヤーインデックス</param>
        /// <param name="signedInGamer">サインインしているゲーマー</param>
        public GamerInfo(PlayerIndex index, SignedInGamer signedInGamer)
        {
            playerIndex = index;

            // With a null profile, Gamer stays null and IsGuest becomes true. With a profile,
            // IsGuest keeps its default of false, so callers can check IsGuest before reading
            // Gamer.
            if (signedInGamer != null)
            {
                gamer = signedInGamer;
            }
            else
            {
                isGuest = true;
            }
        }
    }
}
