/*
 * Checks the map text format from both sides. The editor's MapSerialisation and the play scene's
 * EnvironmentSerialisation parse challenge map texts into items and properties. The editor one
 * also writes a parsed text back, unchanged, into the GameManager and the slot's PlayerPrefs key,
 * and unreadable text falls back to a default map. The shared link is checked as well:
 * ShareScoreController deflates the text and Base64-encodes it. Every test starts from a fresh
 * data folder through Game, so saved prefs from one test never reach another.
 */
using Unity.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>The map text, in the editor's and the play scene's serialisers, and as a shared link.</summary>
public class MapTextTests
{
    /// <summary>
    /// Boots a fresh game first, so the serialiser has a GameManager to write into, then adds a
    /// serialiser of type T to a new GameObject. EnvironmentSerialisation is passed as T, so it has
    /// to derive from MapSerialisation.
    /// </summary>
    static T Serialiser<T>() where T : MapSerialisation
    {
        Game.Fresh();
        Game.Boot();
        return new GameObject("Serialiser").AddComponent<T>();
    }

    [Fact]
    public void MapTextRoundTripsThroughTheSerialiserIntoItsSlot()
    {
        MapSerialisation map = Serialiser<MapSerialisation>();
        string text = MainMenuContainer.ChallengeMaps[3];

        map.DeserialiseFromString(text);
        // The slot index is set before Serialise(true) because that call stores the text under
        // "mapData_slot_" plus this index, which is slot 2 here.
        Game.Find<GameManager>().MapDataSlotIndex = 2;
        map.Serialise(true);

        Assert.Equal(text, Game.Find<GameManager>().MapDataString);
        Assert.Equal(text, PlayerPrefs.GetString("mapData_slot_2"));
        // Picks the locked door out of the parsed items. Its dependency fields name the key that
        // opens it, the one at (1, 9).
        MapSerialisation.MapItemInformation door = map.GetMapItems().Find(i => i.type == MapEnums.eItemType.DOOR_LOCKED);
        Assert.Equal(new Vector2(1, 2), door.position);
        Assert.Equal(90f, door.rotation);
        Assert.Equal(MapEnums.eItemType.KEY, door.dependancyType);
        Assert.Equal(new Vector2(1, 9), door.dependancyPosition);
        Assert.Equal(2, map.GetBossProperties().observation);
    }

    [Fact]
    public void BadMapTextGivesTheDefaultMap()
    {
        MapSerialisation map = Serialiser<MapSerialisation>();

        // Text that can't be parsed doesn't throw. The serialiser falls back to a default 10x10
        // map with a boss of stamina 1 and four items, in the order treasure, entrance, exit,
        // boss, with the entrance turned 180 degrees.
        map.DeserialiseFromString("not|a map");

        Assert.Equal(MapEnums.eGridSize.TEN, map.GetMapProperties().size);
        Assert.Equal(1, map.GetBossProperties().stamina);
        Assert.Equal(new[] { MapEnums.eItemType.TREASURE, MapEnums.eItemType.ENTRANCE, MapEnums.eItemType.EXIT, MapEnums.eItemType.BOSS },
                     map.GetMapItems().ConvertAll(i => i.type).ToArray());
        Assert.Equal(180f, map.GetMapItems()[1].rotation);
    }

    [Fact]
    public void PlaySceneSerialiserReadsItemsAndStopsOnAShortHeader()
    {
        EnvironmentSerialisation level = Serialiser<EnvironmentSerialisation>();
        GameManager game = Game.Find<GameManager>();

        level.DeserialiseFromString(MainMenuContainer.ChallengeMaps[4]);
        Assert.Equal(MapEnums.eGridSize.TWENTY, level.GetMapProperties().size);
        EnvironmentSerialisation.EnvironmentItemInformation first = level.GetEnvironmentItems()[0];
        Assert.Equal(EnvironmentEnums.eItemType.WATER, first.type);
        Assert.Equal(new Vector2(0, 1), first.position);

        // The flag is set first so that the short header's effect can be seen: a header of only
        // two fields stops the parse, clears hasJustWon and leaves no environment items.
        game.hasJustWon = true;
        level.DeserialiseFromString("0,1");

        Assert.False(game.hasJustWon);
        Assert.Empty(level.GetEnvironmentItems());
    }

    [Fact]
    public void SharedLinkRoundTripsThroughDeflateAndBase64()
    {
        string text = MainMenuContainer.ChallengeMaps[4];

        // Base64Encode also deflates the text before encoding, and Decode undoes both steps, so
        // the round trip gives back the exact text.
        string link = ShareScoreController.Base64Encode(text);

        Assert.Equal(text, ShareScoreController.Decode(link));
    }

    [Fact]
    public void CompressedLinkIsAStoredDeflateStream()
    {
        // The decoded bytes start straight with a deflate block header, with no zlib or gzip
        // wrapper around them.
        byte[] data = System.Convert.FromBase64String(ShareScoreController.Base64Encode("abc"));

        // A stored block (BFINAL 0, BTYPE 00), LEN 3 and NLEN, the bytes, then an empty final block.
        Assert.Equal(new byte[] { 0, 3, 0, 0xFC, 0xFF, (byte)'a', (byte)'b', (byte)'c', 1, 0, 0, 0xFF, 0xFF }, data);
        // A DeflateStream opened for compression can't be read from: Read throws
        // InvalidOperationException instead of returning data.
        Assert.Throws<System.InvalidOperationException>(() => new DeflateStream(new System.IO.MemoryStream(), CompressionMode.Compress).Read(new byte[1], 0, 1));
    }

    [Fact]
    public void SpaceKeyPlaysTheLinkWrittenInTheGame()
    {
        Game.Fresh();
        Game.Boot();

        // With no outside link, Space takes the link written into the game itself. It marks a
        // share intent, sets the level id to the MD5 hash of the map text and, about a second
        // later, loads scene 3.
        Game.Run("key Space");

        GameManager game = Game.Find<GameManager>();
        Assert.True(ShareScoreController.HasIntent);
        Assert.True(new GameObject().AddComponent<MapSerialisation>().ValidateString(game.MapDataString));
        Assert.Equal(Utils.CalculateMD5Hash(game.MapDataString), game.levelId);
        Game.Wait(1);
        Assert.Equal(3, Application.loadedLevel);
    }
}
