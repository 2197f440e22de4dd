/*
 * Runs a polled sign-in flow that yields a GamerInfo for the player who started it. SelectGamerTag
 * is called once per frame and returns true when the flow is done. It latches the first player
 * index into searchIndex and looks for a signed-in gamer at that index; failing that, it opens the
 * sign-in guide, and on a later idle frame a message box. The box's callback either finishes the
 * flow with a GamerInfo holding no gamer, or clears confirmationFlag so sign-in is offered again.
 * GamerInfo stays null until a flow completes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace XNA_framework
{
    class GamerTagManager
    {
        /// <summary>ゲーマータグ</summary>
        private GamerInfo gamerInfo;
        /// <summary>ゲーマータグ選択処理が完了したか</summary>
        private bool processCompleteFlag;
        /// <summary>メッセージによる確認処理を行うか</summary>
        private bool confirmationFlag;
        /// <summary>ゲーマータグを検索するプレイヤーインデックス</summary>
        private PlayerIndex searchIndex;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GamerTagManager()
        {
            gamerInfo = null;
            processCompleteFlag = false;
            confirmationFlag = false;
            // -1 lies outside PlayerIndex One to Four and marks that no search is in progress.
            searchIndex = (PlayerIndex)(-1);
        }
        /// <summary>
        /// ゲーマータグを取得する
        /// </summary>
        public GamerInfo GamerInfo
        {
            get { return gamerInfo; }
        }
        /// <summary>
        /// ゲーマータグの選択が完了したか確認しゲーマータグを取得する
        /// コントローラのSTARTボタンが押されていたら、個別のゲーマータグ選択処理を開始する
        /// </summary>
        /// <param name="playerIndex">ゲーマータグ選択処理の開始を受け取ったプレイヤーインデックス</param>
        /// <returns></returns>
        public bool SelectGamerTag(PlayerIndex playerIndex)
        {
            bool ret = false;                       // ゲーマータグの選択が完了したか

            if (playerIndex < PlayerIndex.One
                || playerIndex > PlayerIndex.Four)
                throw new IndexOutOfRangeException("PlayerIndex が不正です。 : " + playerIndex.ToString());

            // Only the first caller's index is latched, so later calls with another index keep
            // checking the original player until the flow completes.
            if ((int)searchIndex == -1)
                searchIndex = playerIndex;

            // メッセージボックスが出現していない時は確認処理を行う
            // A completed selection is finished below, even when the Guide has already closed.
            if (!Guide.IsVisible && !processCompleteFlag)
            {
                SignedInGamer gamer = SearchMainGamer(searchIndex);
                if (gamer != null)
                {
                    ret = true;
                    gamerInfo = new GamerInfo(searchIndex, gamer);
                    // Clearing the index lets the next flow latch a new player.
                    searchIndex = (PlayerIndex)(-1);

                }
                else if (!confirmationFlag)
                {
                    // 1回目は、サインイン画面を開く
                    Guide.ShowSignIn(1, false);
                    // メッセージボックスのコールバック待ち状態にする
                    confirmationFlag = true;
                }
                else
                {
                    // Reached on an idle frame after the sign-in guide has closed with still no
                    // gamer at the latched index; the answer arrives in
                    // NotSignedInConfirmationMessageCallBack.
                    Guide.BeginShowMessageBox(
                        searchIndex,                 // メッセージボックスを表示させたいプレイヤーを指定
                        GuideMessage.TitleCaution(false),
                        GuideMessage.MessageSignIn(false),
                        GuideMessage.AnswerSignIn(false),
                        0,
                        MessageBoxIcon.Alert,
                        NotSignedInConfirmationMessageCallBack,
                        null);
                }
            }
            else
            {
                // Completion is reported only after the callback has set processCompleteFlag.
                // That flag is cleared here so the next search starts fresh.
                if (processCompleteFlag)
                {
                    ret = true;
                    searchIndex = (PlayerIndex)(-1);
                    processCompleteFlag = false;
                }
            }

            return ret;
        }
        /// <summary>
        /// 選択中のゲーマを返す
        /// </summary>
        /// <returns></returns>
        private SignedInGamer SearchMainGamer(PlayerIndex playerIndex)
        {
            SignedInGamer ret = null;
            // Returns the first signed-in gamer whose PlayerIndex matches, or null if there is
            // none.
            foreach (SignedInGamer g in Gamer.SignedInGamers)
            {
                if (g.PlayerIndex == playerIndex)
                {
                    ret = g;
                    break;
                }
            }

            return ret;
        }
        /// <summary>
        /// プレイヤのゲーマタグが見つからなかった場合のエラーメッセージのコールバック
        /// </summary>
        /// <param name="result"></param>
        private void NotSignedInConfirmationMessageCallBack(IAsyncResult result)
        {
            int? choice = Guide.EndShowMessageBox(result);
            // Button 0 is the select-a-profile answer; any other answer, or a box closed without a
            // choice, ends the flow with no gamer.
            if ((choice != 0) || (!choice.HasValue))
            {
                processCompleteFlag = true;
                gamerInfo = new GamerInfo(searchIndex, null);
            }
            // Cleared in both cases, so after button 0 the next idle SelectGamerTag call opens the
            // sign-in guide again.
            confirmationFlag = false;
        }
    }
}
