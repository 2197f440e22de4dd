/*
 * Selects a storage device, then loads and saves one XML file per gamer, through methods that are
 * called once per frame until they return true. Three flags carry state between calls and the
 * asynchronous callbacks: asynchronousProcessingFlag while the device selector is open,
 * confirmationFlag when no device was chosen, and processCompleteFlag when a step or a message box
 * has finished. SelectStorageDevice must run first, because Load and Save report completion at
 * once when no device is set. Opening a container waits on its handle, so the calling thread
 * blocks until the container is ready. While the system guide is visible the methods skip their
 * work, except that Save still reports a pending completion.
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
using Sound;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace XNA_framework
{
    /// <summary>
    /// ゲームデータセーブ処理クラス
    /// </summary>
    class SaveDataManager
    {
        /// <summary>
        /// セーブデータサイズ
        /// </summary>
        const int SAVE_DATA_SIZE = 4;
        
        /// <summary>
        /// ストレージデバイス（ハードディスク、メモリユニット）
        /// </summary>
        StorageDevice storageDevice;
        
        /// <summary>
        /// セーブデータ
        /// </summary>
        SaveData saveData;
        
        /// <summary>
        /// 非同期処理中かどうか
        /// </summary>
        bool asynchronousProcessingFlag;
        
        /// <summary>
        /// 処理が終了したかどうか
        /// </summary>
        bool processCompleteFlag;
        
        /// <summary>
        /// 確認中かどうか
        /// </summary>
        bool confirmationFlag;

        /// <summary>
        /// ストレージデバイス（ハードディスク、メモリユニット）プロパティの取得・設定
        /// </summary>
        public StorageDevice StorageDevice
        {
            get { return storageDevice; }
            set { storageDevice = value; }
        }

        /// <summary>
        /// セーブデータプロパティの取得・設定
        /// </summary>
        public SaveData SaveData
        {
            get { return saveData; }
            // Replacing this changes what the next Save writes.
            set { saveData = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveDataManager()
        {
            // Starts with no device and every flag false, so the first SelectStorageDevice call
            // opens the selector.
            storageDevice = null;
            InitializeSaveData();
            asynchronousProcessingFlag = false;
            processCompleteFlag = false;
            confirmationFlag = false;
        }

        /// <summary>
        /// セーブデータの初期化
        /// </summary>
        public void InitializeSaveData()
        {
            // Only the score is reset. Load calls this before writing a fresh file, so a newly
            // created file always holds a score of 0.
            saveData.score = 0;
        }

        /// <summary>
        /// ストレージデバイス（ハードディスク、メモリユニット）の選択画面処理
        /// </summary>
        /// <param name="signedInGamer">サインインしているゲーマー</param>
        /// <returns>処理終了:true、処理継続:false</returns>
        public bool SelectStorageDevice(SignedInGamer signedInGamer)
        {
            // Across calls, the first call opens the selector and returns false. Once the callback
            // stores a device, the next call returns true. If no device was chosen, the next call
            // shows a confirmation box instead.
            bool result = false;
            if (!Guide.IsVisible && !asynchronousProcessingFlag)
            {
                if (processCompleteFlag)
                {
                    processCompleteFlag = false;
                    result = true;
                }
                else if (!confirmationFlag)
                {
                    // Trial mode, or no signed-in gamer, ends selection at once without a device,
                    // so Load and Save later return true without touching storage.
                    if (Guide.IsTrialMode || signedInGamer == null)
                    {
                        result = true;
                    }
                    else
                    {
                        // Set before the selector opens, so later calls wait until
                        // SelectStorageDeviceCallBack clears it.
                        asynchronousProcessingFlag = true;
                        StorageDevice.BeginShowSelector(
                            new AsyncCallback(SelectStorageDeviceCallBack), null);
                    }
                }
                else
                {
                    // Shown while confirmationFlag stays set and the guide is hidden; the box's
                    // callback decides whether to retry or to finish.
                    Guide.BeginShowMessageBox(
                        signedInGamer.PlayerIndex,
                        GuideMessage.TitleCaution(false),
                        GuideMessage.MessageNotSelectStorage(false),
                        GuideMessage.AnswerStorage(false),
                        0,
                        MessageBoxIcon.Alert,
                        new AsyncCallback(StorageNotSelectedConfirmationMessageCallBack),
                        null);
                }
            }

            return result;
        }

        /// <summary>
        /// ゲームデータのロード処理
        /// </summary>
        /// <param name="signedInGamer">サインインしているゲーマー</param>
        /// <returns>処理終了:true、処理継続:false</returns>
        public bool Load(SignedInGamer signedInGamer)
        {
            bool result = false;
            if (storageDevice == null)
            {
                // With no device nothing can be read, so the caller is told that loading is done
                // and saveData keeps its current values.
                return true;
            }

            if (!Guide.IsVisible)
            {
                StorageContainer container = null;
                Stream stream = null;
                try
                {
                    // A flag set by a message box callback ends the load on this call.
                    if (processCompleteFlag)
                    {
                        processCompleteFlag = false;
                        if (storageDevice == null && !confirmationFlag)
                        {
                            confirmationFlag = true;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                    else
                    {
                        if (storageDevice.IsConnected)
                        {
                            IAsyncResult asyncResult =
                                storageDevice.BeginOpenContainer(
                                    "Detect",
                                    null,
                                    null);
                            // Blocks until the container is open, so EndOpenContainer returns at
                            // once; the wait handle is closed afterwards.
                            asyncResult.AsyncWaitHandle.WaitOne();
                            container =
                                storageDevice.EndOpenContainer(asyncResult);
                            asyncResult.AsyncWaitHandle.Close();
                            // There is one file per profile, named from the gamertag, so
                            // signedInGamer must not be null on this path.
                            string fileName = "save_" + signedInGamer.Gamertag + ".xml";
                            if (container.FileExists(fileName))
                            {
                                stream = container.OpenFile(fileName, FileMode.Open, FileAccess.Read);
                            }
                            else
                            {
                                // When no file exists, a new one holding the initial data is
                                // written if the device reports at least SAVE_DATA_SIZE bytes
                                // free; otherwise a warning box is shown. Either way the call
                                // returns true without reading anything.
                                if (storageDevice.FreeSpace >= SAVE_DATA_SIZE)
                                {
                                    stream = container.CreateFile(fileName);

                                    InitializeSaveData();
                                    XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                                    serializer.Serialize(stream, saveData);
                                    stream.Close();
                                }
                                else
                                {
                                    Guide.BeginShowMessageBox(
                                        signedInGamer.PlayerIndex,
                                        GuideMessage.TitleCaution(false),
                                        "空き容量がないからデータ保存できないよ",
                                        new string[] { "はい" },
                                        0,
                                        MessageBoxIcon.Warning,
                                        new AsyncCallback(StorageNotSelectedConfirmationMessageCallBack),
                                        null);
                                }

                                container.Dispose();
                                return true;
                            }

                            XmlSerializer deserializer = new XmlSerializer(typeof(SaveData));
                            // The file's contents replace saveData completely.
                            saveData = (SaveData)deserializer.Deserialize(stream);
                            stream.Close();

                            container.Dispose();
                            result = true;
                        }
                        else
                        {
                            // When the device is gone, the box's callback sets
                            // processCompleteFlag, so the following call returns true through the
                            // branch above.
                            Guide.BeginShowMessageBox(
                                signedInGamer.PlayerIndex,
                                GuideMessage.TitleCaution(false),
                                GuideMessage.MessageStorageDisconnect(false),
                                GuideMessage.AnswerOK(false),
                                0,
                                MessageBoxIcon.Warning,
                                new AsyncCallback(StorageNotFoundMessageCallBack),
                                null);
                        }
                    }
                }
                catch (Exception)
                {
                    // The file and the container are closed, and a message box is shown. Its
                    // callback sets processCompleteFlag, so a later call returns true.
                    CloseStorage(stream, container);
                    Guide.BeginShowMessageBox(
                        signedInGamer.PlayerIndex,
                        GuideMessage.TitleCaution(false),
                        GuideMessage.MessageStorageException(false),
                        GuideMessage.AnswerOK(false),
                        0,
                        MessageBoxIcon.Warning,
                        new AsyncCallback(ExceptionErrorMessageCallBack),
                        null);
                }
            }

            return result;
        }

        /// <summary>
        /// ゲームデータのセーブ処理
        /// </summary>
        /// <param name="signedInGamer">サインインしているゲーマー</param>
        /// <returns>処理終了:true、処理継続:false</returns>
        public bool Save(SignedInGamer signedInGamer)
        {
            bool result = false;
            if (storageDevice == null)
            {
                return true;
            }

            if (!Guide.IsVisible)
            {
                StorageContainer container = null;
                Stream stream = null;
                try
                {
                    // Writing waits while the device selector is still open.
                    if (!asynchronousProcessingFlag)
                    {
                        if (storageDevice.IsConnected)
                        {
                            IAsyncResult asyncResult =
                                storageDevice.BeginOpenContainer(
                                    "Detect",
                                    null,
                                    null);
                            asyncResult.AsyncWaitHandle.WaitOne();
                            container =
                                storageDevice.EndOpenContainer(asyncResult);
                            asyncResult.AsyncWaitHandle.Close();
                            string fileName = "save_" + signedInGamer.Gamertag + ".xml";
                            if (container.FileExists(fileName))
                            {
                                // The file is opened for writing and then truncated, so a shorter
                                // XML text leaves no trailing bytes from the old save.
                                stream = container.OpenFile(fileName, FileMode.Open, FileAccess.Write);
                                stream.SetLength(0);
                            }
                            else
                            {
                                // Save only overwrites an existing file, and Load is the method
                                // here that creates one. Without a file, Save returns true and
                                // writes nothing.
                                container.Dispose();
                                return true;
                            }

                            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                            // saveData is written as XML by the standard serializer, so its public
                            // fields and properties decide the layout of the file.
                            serializer.Serialize(stream, saveData);
                            stream.Close();

                            container.Dispose();
                            // This is consumed by the check at the end of the same call, so a
                            // successful write returns true at once.
                            processCompleteFlag = true;
                        }
                        else
                        {
                            Guide.BeginShowMessageBox(
                                signedInGamer.PlayerIndex,
                                GuideMessage.TitleCaution(false),
                                GuideMessage.MessageStorageException(false),
                                GuideMessage.AnswerOK(false),
                                0,
                                MessageBoxIcon.Warning,
                                new AsyncCallback(StorageNotFoundMessageCallBack),
                                null);                      
                        }
                    }
                }
                catch (Exception)
                {
                    // On any exception the file and the container are closed, and a message box
                    // is shown. Its callback sets processCompleteFlag, so a later call returns true.
                    CloseStorage(stream, container);
                    Guide.BeginShowMessageBox(
                        signedInGamer.PlayerIndex,
                        GuideMessage.TitleCaution(false),
                        GuideMessage.MessageStorageDisconnect(false),
                        GuideMessage.AnswerOK(false),
                        0,
                        MessageBoxIcon.Warning,
                        new AsyncCallback(ExceptionErrorMessageCallBack),
                        null);
                }
            }

            // This check sits outside the guide test, so a completion set by a message box
            // callback is reported on the next call even while the guide is visible.
            if (processCompleteFlag)
            {
                processCompleteFlag = false;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 非同期処理用インタフェースデリゲートメソッド
        /// ストレージデバイス（ハードディスク、メモリユニット）の選択
        /// </summary>
        /// <param name="result">結果格納用インタフェース</param>
        void SelectStorageDeviceCallBack(IAsyncResult result)
        {
            // EndShowSelector gives null when no device was chosen; that case sets
            // confirmationFlag instead.
            storageDevice = StorageDevice.EndShowSelector(result);
            if (storageDevice != null)
            {
                processCompleteFlag = true;
            }
            else
            {
                confirmationFlag = true;
            }
            // Cleared last, so SelectStorageDevice resumes only after the outcome flags are set.
            asynchronousProcessingFlag = false;
        }

        /// <summary>
        /// 非同期処理用インタフェースデリゲートメソッド
        /// ストレージデバイス（ハードディスク、メモリユニット）の選択に失敗したときの確認
        /// </summary>
        /// <param name="result">結果格納用インタフェース</param>
        void StorageNotSelectedConfirmationMessageCallBack(IAsyncResult result)
        {
            // Button 0 clears confirmationFlag without completing, so the next SelectStorageDevice
            // call opens the selector again. Any other button, or null when the box is dismissed,
            // ends selection without a device.
            int? button = Guide.EndShowMessageBox(result);
            confirmationFlag = false;
            if (button != 0)
            {
                processCompleteFlag = true;
            }
        }

        /// <summary>
        /// 非同期処理用インタフェースデリゲートメソッド
        /// ストレージデバイス（ハードディスク、メモリユニット）が見つからないとき
        /// </summary>
        /// <param name="result">結果格納用インタフェース</param>
        void StorageNotFoundMessageCallBack(IAsyncResult result)
        {
            // Lets the current Load or Save finish on its next call.
            Guide.EndShowMessageBox(result);
            processCompleteFlag = true;
        }

        /// <summary>
        /// 例外で開いたままになったファイルとコンテナを閉じる
        /// </summary>
        void CloseStorage(Stream stream, StorageContainer container)
        {
            // Either argument may be null, depending on how far the try block got before the
            // exception.
            if (stream != null)
            {
                stream.Close();
            }
            if (container != null)
            {
                container.Dispose();
            }
        }

        /// <summary>
        /// 非同期処理用インタフェースデリゲートメソッド
        /// 例外が発生したとき
        /// </summary>
        /// <param name="result">結果格納用インタフェース</param>
        void ExceptionErrorMessageCallBack(IAsyncResult result)
        {
            // Lets the failed Load or Save finish on its next call.
            Guide.EndShowMessageBox(result);
            processCompleteFlag = true;
        }
    }
}
