using System;
using System.Xml.Serialization;

namespace XNA_framework
{
	/// <summary>
	/// アニメーションの種類
	/// </summary>
	public enum AnimationType
	{
		/// <summary>立ち</summary>
		Stand,
		/// <summary>走り</summary>
		Run
	}
	/// <summary>
	/// シーン番号
	/// </summary>
	internal enum SceneNumber
	{
		/// <summary>プログラム終了</summary>
		Exit = -1,
		/// <summary>継続</summary>
		Continue = 0,
		/// <summary>タイトル</summary>
		Title = 1,
		/// <summary>ゲーム</summary>
		Game = 2,
		/// <summary>サインイン状態変更によるエラーメッセージ</summary>
		SignInStatusChanged = 98,
		/// <summary>シーン終了</summary>
		EndScene = 99
	}
	[XmlRootAttribute]
	public struct SaveData
	{
		public int score;
	};

    #if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// メイン・エントリ ポイント。
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                using (Game1 game = new Game1())
                {
                    game.Run();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Environment.ExitCode = 1;
            }
        }
    }
    #endif
}
