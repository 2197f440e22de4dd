/*
 * Holds the fixed texts for Guide message boxes in Japanese and English and hands them out through
 * one accessor per text. Each accessor returns the Japanese field when isJapanese is true and the
 * English field otherwise, with no other logic. Titles and bodies are plain strings. Answers are
 * string arrays whose order gives the button indices that a message box reports back.
 */
namespace XNA_framework
{
    /// <summary>
    /// ガイドのメッセージボックスで利用するメッセージの多言語対応
    /// </summary>
    static class GuideMessage
    {
        #region 標題
        /// <summary>
        /// English is always requested by the callers, so the JP texts are reached only if true is
        /// passed.
        /// </summary>
        private static string titleCautionJP = "注意";
        /// <summary>
        /// English title paired with the Japanese one above; both callers shown here use it as the
        /// caution box title.
        /// </summary>
        private static string titleCautionEN = "CAUTION";

        /// <summary>
        /// 標題：注意
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string TitleCaution(bool isJapanese)
        {
            // Every accessor below makes this same two-way choice, with no fallback beyond the
            // flag.
            if (isJapanese)
                return titleCautionJP;
            else
                return titleCautionEN;
        }
        #endregion
        #region 説明文
        /// <summary>
        /// Trial-mode notice; the Japanese and English texts carry the same meaning and have to be
        /// edited as a pair.
        /// </summary>
        private static string messageTrialJP =
            "お試し版では、3人見つけるとタイトル画面へ戻ります。";
        private static string messageTrialEN =
            "Trial mode, back to title screen when you detected 3 people.";
        /// <summary>
        /// 説明文：トライアルモードで実行中
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageTrial(bool isJapanese)
        {
            // SceneCheckTrial uses this as the body of its trial box.
            if (isJapanese)
                return messageTrialJP;
            else
                return messageTrialEN;
        }
        /// <summary>
        /// Body shown by GamerTagManager when no gamer profile is selected; it goes with the two
        /// answers of AnswerSignIn.
        /// </summary>
        private static string messageSignInJP =
            "ゲーマープロフィールが選択されていません。ゲーマープロフィールがないとゲームデータのセーブ・ロードができません。";
        private static string messageSignInEN =
            "You are not selected to a gamer profile. You will not be able to save or load game data without a gamer profile.";
        /// <summary>
        /// 説明文：サインインしていない
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageSignIn(bool isJapanese)
        {
            if (isJapanese)
                return messageSignInJP;
            else
                return messageSignInEN;
        }
        /// <summary>
        /// Body of the box that SceneErrorMessage shows after a sign-in status change.
        /// </summary>
        private static string messageChangeStatusJP =
            "サインインの状態が変更されました。タイトル画面へ戻ります。";
        private static string messageChangeStatusEN =
            "Your sign-in status has changed. Return to the title screen.";
        /// <summary>
        /// 説明文：サインインの状態が変更された
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageChangeStatus(bool isJapanese)
        {
            if (isJapanese)
                return messageChangeStatusJP;
            else
                return messageChangeStatusEN;
        }
        /// <summary>
        /// Storage texts below follow the same pairing and go with the answers of AnswerStorage.
        /// </summary>
        private static string messageNotSelectStorageJP =
            "ストレージ機器が選択されていません。ゲームデータのセーブ・ロードができません。";
        private static string messageNotSelectStorageEN =
            "You are not selected to a storage device. You will not be able to save or load game data";
        /// <summary>
        /// 説明文：選択されていない
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageNotSelectStorage(bool isJapanese)
        {
            if (isJapanese)
                return messageNotSelectStorageJP;
            else
                return messageNotSelectStorageEN;
        }
        /// <summary>
        /// Short notice for a storage device that is not connected.
        /// </summary>
        private static string messageStorageDisconnectJP =
            "ストレージ機器が接続されていません。";
        private static string messageStorageDisconnectEN =
            "Storage device is not connected.";
        /// <summary>
        /// 説明文：ストレージ機器が接続されていない
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageStorageDisconnect(bool isJapanese)
        {
            if (isJapanese)
                return messageStorageDisconnectJP;
            else
                return messageStorageDisconnectEN;
        }

        /// <summary>
        /// Generic notice for a failed storage operation.
        /// </summary>
        private static string messageStorageExceptionJP =
            "ストレージ処理が失敗しました。";
        private static string messageStorageExceptionEN =
            "Storage processing failed.";
        /// <summary>
        /// 説明文：ストレージの処理が失敗した
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string MessageStorageException(bool isJapanese)
        {
            if (isJapanese)
                return messageStorageExceptionJP;
            else
                return messageStorageExceptionEN;
        }
        #endregion
        #region 回答文
        /// <summary>
        /// One-button answer list, so a box built with it can only report index 0.
        /// </summary>
        private static string[] answerOKJP = { "はい" };
        private static string[] answerOKEN = { "OK" };
        /// <summary>
        /// 回答文：OK
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string[] AnswerOK(bool isJapanese)
        {
            // The static array itself is returned, not a copy, so writing into it changes the text
            // for every later box.
            if (isJapanese)
                return answerOKJP;
            else
                return answerOKEN;
        }
        /// <summary>
        /// Index 0 selects a profile and index 1 declines; GamerTagManager's callback treats 0 as a
        /// request to retry sign-in, so the order must match in both languages.
        /// </summary>
        private static string[] answerSignInJP = 
            { "ゲーマープロフィールを選ぶ",
              "ゲーマープロフィールを選ばない" };
        private static string[] answerSignInEN =
            { "select a gamerprofile",
              "not select a gamerprofile" };
        /// <summary>
        /// 回答文：サインインについて
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string[] AnswerSignIn(bool isJapanese)
        {
            if (isJapanese)
                return answerSignInJP;
            else
                return answerSignInEN;
        }
        /// <summary>
        /// Same order rule as the sign-in answers: index 0 selects a storage device, index 1
        /// declines.
        /// </summary>
        private static string[] answerStorageJP =
            { "ストレージ機器を選ぶ",
              "ストレージ機器を選ばない" };
        private static string[] answerStorageEN =
            { "select a storage device",
              "not select a storage device" };
        /// <summary>
        /// 回答文：ストレージ機器の利用について
        /// </summary>
        /// <param name="isJapanese">日本語ならtrue</param>
        /// <returns></returns>
        public static string[] AnswerStorage(bool isJapanese)
        {
            // Returns the shared array, like AnswerOK.
            if (isJapanese)
                return answerStorageJP;
            else
                return answerStorageEN;
        }
        #endregion
    }
}
