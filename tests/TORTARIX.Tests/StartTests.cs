/*
 * Checks two things: that each menu language has its own resource strings with the same numbered
 * placeholders as the invariant set, and that the core logger writes errors but drops info entries
 * while debug is off. Resource culture and logger settings are shared static state, so Dispose
 * puts them back and removes the temporary log folder.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using TORTARIX.Core.LogManagement;
using TORTARIX.Resources;
using Xunit;

namespace TORTARIX.Tests
{
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each run's log files apart.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tortarix-start-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Null restores the default culture for later tests.
            AppResource.Culture = null;
            TORTARIX.LogManager.Logger.Instance.IsDebugEnabled = false;
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void StringsResolveAndFormatInEveryLanguageOfTheMenu()
        {
            ResourceSet english = AppResource.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            foreach (string language in new[] { "en-US", "de-DE", "fr-FR", "es-ES", "pt-BR", "ru-RU", "tr-TR", "it-IT", "zh-CN" })
            {
                AppResource.Culture = new CultureInfo(language);
                // Parent fallback is allowed only for en-US, so that culture may resolve to the
                // invariant set. Every other language must ship its own set, or this returns null
                // and the next assert fails.
                ResourceSet translated = AppResource.ResourceManager.GetResourceSet(AppResource.Culture, true, language == "en-US");
                Assert.NotNull(translated);
                foreach (DictionaryEntry entry in english)
                {
                    string text = translated.GetString((string)entry.Key);
                    Assert.False(string.IsNullOrEmpty(text), language + ": " + entry.Key);
                    // Placeholders are sorted, so translations may reorder them: "{1} of {0}" and
                    // "{0} von {1}" both give "{0},{1}".
                    Assert.Equal(Placeholders((string)entry.Value), Placeholders(text));
                }

                Assert.False(string.IsNullOrEmpty(AppResource.ProductName));
                Assert.Contains("2.7", string.Format(AppResource.StartupScreenVersionTextBlock, 2, 7));
                Assert.Contains("3.1.4", string.Format(AppResource.AboutDBVersionTextBlock, 3, 1, 4));
                Assert.Contains("plan.pln", string.Format(AppResource.LocationMapViewFileSavePromptMessage, "plan.pln"));
            }

            string englishMenu = (string)english.GetObject("FileMenuItemFileNewProject");
            AppResource.Culture = new CultureInfo("de-DE");
            // A German label that differs from the English one shows the culture switch takes
            // effect.
            Assert.NotEqual(englishMenu, AppResource.FileMenuItemFileNewProject);
        }

        private static string Placeholders(string text)
        {
            // Only bare indexes like "{0}" match; "{0:N2}" would not.
            return string.Join(",", Regex.Matches(text, @"\{\d+\}").Cast<Match>().Select(m => m.Value).OrderBy(p => p));
        }

        [Fact]
        public void CoreAddLogWritesErrorsAndDebugOnlyWhenEnabled()
        {
            // The test expects Core's AddLog to write through this logger, so its output lands in
            // _folder.
            TORTARIX.LogManager.Logger.Instance.LogFolderPath = _folder;
            TORTARIX.LogManager.Logger.Instance.IsDebugEnabled = false;

            Logger.Instance.AddLog(LogCategory.Error, "TORTARIX", "MainWindow", "Save", "not saved", new IOException("disk full"));
            Logger.Instance.AddLog(Severity.INFO, "TORTARIX", "MainWindow", "Load", "hidden detail");

            string text = File.ReadAllText(Path.Combine(_folder, TORTARIX.LogManager.Logger.LOG_FILE_NAME));
            Assert.Contains("TORTARIX.MainWindow.Save: not saved", text);
            Assert.Contains("disk full", text);
            // With debug off, the INFO entry must be dropped.
            Assert.DoesNotContain("hidden detail", text);
        }
    }
}
