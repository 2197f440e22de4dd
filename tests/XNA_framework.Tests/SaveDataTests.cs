/*
 * Checks that the full version loads and creates its high score save in a temporary storage
 * folder. The constructor points the storage and gamertag variables at a unique folder and a fixed
 * name, and Dispose clears the storage variable and deletes the folder. Each test plays the game
 * one or more times and looks at the save file or at the console output between or after runs.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace XNA_framework.Tests
{
    /// <summary>The full version keeps the high score in a temporary storage folder.</summary>
    public class SaveDataTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID gives each test instance its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "xna-" + Guid.NewGuid());

        public SaveDataTests()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", folder);
            // With this gamertag the save file is named save_Tester.xml.
            Environment.SetEnvironmentVariable("XNA_GAMERTAG", "Tester");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_DIR", null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FirstLoadMakesTheSaveWithZeroAndTheNextLoadReadsIt()
        {
            // The save lands under the storage folder in Detect, named from the gamertag.
            string file = Path.Combine(folder, "Detect", "save_Tester.xml");
            int score = -1;
            // Reaching the menu is enough to create the save.
            GameHost.Play(d => d.ToMenu(), fullVersion: true);
            Assert.Contains("<score>0</score>", File.ReadAllText(file));

            File.WriteAllText(file, File.ReadAllText(file).Replace("<score>0</score>", "<score>42</score>"));
            // The second run reads the edited value 42 back.
            GameHost.Play(d => Script(d), fullVersion: true);
            Assert.Equal(42, score);

            // A save that cannot be read is reported and the menu opens with a score of 0.
            File.WriteAllText(file, "<SaveData><score>");
            Driver driver = GameHost.Play(d => Script(d), fullVersion: true);
            Assert.Contains("CAUTION: Storage processing failed.", driver.Output);
            Assert.Equal(0, score);

            // The captured score lets the test check the loaded value after Play returns.
            IEnumerable Script(Driver d)
            {
                yield return d.ToMenu();
                score = d.Scenes.SaveDataManager.SaveData.score;
                // The load has closed the file.
                File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
        }

        [Fact]
        public void NoDeviceChosenAsksAgainAndAFolderThatCannotBeUsedIsReported()
        {
            // A file at the device folder's path stops the folder from being used.
            File.WriteAllText(folder, "a file where the device folder should be");
            Driver driver = GameHost.Play(d => Script(d), fullVersion: true);
            // The file has to go before Dispose, which only deletes a directory.
            File.Delete(folder);

            IEnumerable Script(Driver d)
            {
                // The first device selection returns nothing, which leads to the not-selected box.
                StorageDevice.SimulateNoSelection = true;
                yield return d.ToPressButton();
                yield return d.Tap(Buttons.A);
                yield return d.Until(() => d.Output.Contains("not selected to a storage device"), "the not-selected box");
                // "select a storage device" opens the selector again, where a device is chosen.
                StorageDevice.SimulateNoSelection = false;
                // Answer 0 picks "select a storage device", as the comment above says.
                Guide.MessageBoxAnswers.Enqueue(0);
                yield return d.Until(() => d.TitleStatus == 5, "the menu");
                Assert.Contains("Storage device is not connected.", d.Output);
                Assert.Equal(0, d.Scenes.SaveDataManager.SaveData.score);
            }
        }
    }
}
