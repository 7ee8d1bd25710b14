using System;
using Xunit;
using zentero.data;
using zentero.data.sql;

namespace Gem2Go.Tests.Data
{
    // the data layer keeps its store, its cache switches and its file hook in statics, as the app does
    [Collection("data layer statics")]
    public class SettingsTests : DataLayerTest
    {
        [Fact]
        public void SettingsAreKeptPerMunicipality()
        {
            SqlDatabase.setSetting(100, userSetting.SettingType.AnfrageName, "Anna");
            SqlDatabase.setSetting(200, userSetting.SettingType.AnfrageName, "Bert");
            SqlDatabase.setSetting(100, userSetting.SettingType.FontSizeFaktor, 1.25);
            SqlDatabase.setSetting(100, userSetting.SettingType.AnfrageName, "Anja");

            Assert.Equal("Anja", SqlDatabase.getSetting<string>(100, userSetting.SettingType.AnfrageName));
            Assert.Equal("Bert", SqlDatabase.getSetting<string>(200, userSetting.SettingType.AnfrageName));
            Assert.Equal(1.25, SqlDatabase.getSetting(100, userSetting.SettingType.FontSizeFaktor, 1.0));
            Assert.Equal(1.0, SqlDatabase.getSetting(200, userSetting.SettingType.FontSizeFaktor, 1.0));
            Assert.Equal("-", SqlDatabase.getSetting(300, userSetting.SettingType.AnfrageName, "-"));
        }

        [Fact]
        public void TableUpgradeKeepsPushTags()
        {
            SqlDatabase.gemeindePushTagAdd(new pushTags { Gnr = 100, Onr = 7, Bez = "Abfall" });
            SqlDatabase.gemeindePushTagAdd(new pushTags { Gnr = 200, Onr = 8, Bez = "Feuerwehr" });
            SqlDatabase.setSetting(100, userSetting.SettingType.AnfrageName, "Anna");

            // the store as an older app version left it: push tags and settings tables one version behind
            using (var db = new SQLite.SQLiteConnection(DbFile))
            {
                Assert.Equal(2, db.Execute("UPDATE zenteroTables SET TableVersion = TableVersion - 1 WHERE TableName IN ('pushTags', 'userSetting')"));
            }
            SqlDatabase.openDatabase(DbFile);

            var tags = SqlDatabase.getAllPushTags();
            Assert.Equal(new[] { "Abfall", "Feuerwehr" }, tags.ConvertAll(t => t.Bez).ToArray());
            Assert.Equal(7, SqlDatabase.gemeindePushList(100)[0].Onr);
            // other tables start empty at their new version
            Assert.Null(SqlDatabase.getSetting<string>(100, userSetting.SettingType.AnfrageName));
        }
    }
}
