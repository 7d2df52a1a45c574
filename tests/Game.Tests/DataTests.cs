// Configuration and catalogues (issue "The start"): read from the JSON assets in Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Parses Configuration.json from the Resources folder beside the test binaries on every call
    /// and returns the named section under the root's "fields" object, so expected values come from
    /// the asset itself and not from what the game loaded.
    /// </summary>
    static JsonElement ConfigFile(string section) =>
        JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Configuration.json")))
            .RootElement.GetProperty("fields").GetProperty(section);

    /// <summary>
    /// Counts the .json files under a Resources subfolder, nested folders included; a catalogue
    /// must hold one entry per file.
    /// </summary>
    static int AssetCount(string folder) =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", folder), "*.json", SearchOption.AllDirectories).Length;

    [Fact]
    public void ConfigurationReadersServeTheShippedValues()
    {
        var app = Play.Start();
        var general = ConfigFile("General");
        var config = app.model.Data.Configuration;
        Assert.Equal(general.GetProperty("FpsUI").GetInt32(), Application.targetFrameRate);
        Assert.Equal(general.GetProperty("StartResources").GetProperty("Red").GetInt32(),
            app.model.Data.Currency.GetCristals(CrystalTypes.Red));
        Assert.Equal(general.GetProperty("TotalDifficulties").GetInt32(), config.General.GetDifficultiesCount());
        // Difficulties are numbered from 1 to the configured count inclusive; for each one the
        // arcade minimum spawn distance must not exceed the maximum.
        for (int difficulty = 1; difficulty <= config.General.GetDifficultiesCount(); difficulty++)
            Assert.True(config.GameModes.Arcade.GetSpawnDistance(difficulty, Limit.Min) <= config.GameModes.Arcade.GetSpawnDistance(difficulty, Limit.Max));
        Assert.Contains(Locations.World1, config.Locations.GetUnlockedByDefaultLocations());
        Assert.DoesNotContain(Locations.World2, config.Locations.GetUnlockedByDefaultLocations());
    }

    [Fact]
    public void CataloguesFindEachEntryByIdAndLogAnUnknownOne()
    {
        var app = Play.Start();
        var game = app.model.Game;
        Assert.Equal(AssetCount("Dragons"), game.Dragons.GetAllResources().Count());
        // Assert.Same compares references, so the lookup by identifier must hand back the very
        // instance the catalogue enumerates, not an equal copy.
        Assert.All(game.Dragons.GetAllResources(), d => Assert.Same(d, game.Dragons.GetById(d.GetIdentifier())));
        Assert.Equal(AssetCount("Covers"), game.Covers.GetAllResources().Count());
        Assert.All(game.Covers.GetAllResources(), c => Assert.Same(c, game.Covers.GetById(c.GetIdentifier())));
        Assert.Equal(AssetCount("Items/Fruits"), game.ItemsModelByType(ItemType.Fruits).GetAllResources().Count());
        var crystals = game.GetCrystalsModel();
        Assert.All(crystals.GetAllResources(), c => Assert.Same(c, crystals.GetById(c.GetIdentifier())));

        var logged = new List<string>();
        Application.LogCallback log = (message, stack, type) => logged.Add(message);
        // The handler is detached in finally so a failing assertion does not leave it collecting
        // logs for later tests.
        Application.logMessageReceived += log;
        try
        {
            Assert.Null(game.Dragons.GetById("no_such_dragon"));
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
        // An unknown identifier yields null instead of an exception, and some logged message must
        // name it.
        Assert.Contains(logged, m => m.Contains("no_such_dragon"));
    }
}
