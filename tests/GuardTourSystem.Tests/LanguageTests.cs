/*
 * Checks that the default language loads as Thai with its texts, and that switching the default to
 * English changes both the BACKCLASS texts and the texts of a form.
 */
using System;
using System.IO;
using Languages;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LoadedLanguageGivesBackclassTextsAndSwitchesWithTheDefault()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Assert.Equal("Thai", MultiLanguage.LoadLanguage());
            MultiLanguage.ChangeLanguage("BACKCLASS");
            Assert.Equal("กะเช้า", MultiLanguage.GetText("DBCLASS1"));
            Assert.Equal(MultiLanguage.GetText("DBROLE1"), MultiLanguage.GetText("ADMIN"));
            try
            {
                MultiLanguage.SetDefaultLanguage("English");
                Assert.Equal("English", MultiLanguage.LoadLanguage());
                MultiLanguage.ChangeLanguage("BACKCLASS");
                Assert.Equal("Current department: 01", string.Format(MultiLanguage.GetText("DEPT_NOW"), "01"));
                Assert.Equal("Add team", MultiLanguage.ChangeLanguage("FrmTeam_Add")["frmteam_add"]);
            }
            finally
            {
                // Thai is restored even when an assert fails, since other tests compare against
                // Thai texts.
                MultiLanguage.SetDefaultLanguage("Thai");
                MultiLanguage.LoadLanguage();
                MultiLanguage.ChangeLanguage("BACKCLASS");
            }
        }
    }
}
