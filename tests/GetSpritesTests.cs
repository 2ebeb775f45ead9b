/*
 * Checks that the GetSprites component, built into a bare scene with its data path pointed at test
 * files, fills a nested row-and-column table from a named data file, with a coloured cell and a
 * cell holding a pipe. Test parallelization is off because these tests share static state.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GetSpritesTests
{
    [Fact]
    public void AwakeLoadsColoursAndGetDateReadsATable()
    {
        Engine.Reset();
        // The data path must be set before SceneFill.Build, because the component's Awake runs
        // during the build and reads from it.
        Application.dataPath = Path.Combine(System.AppContext.BaseDirectory, "TestData");
        SceneFill.Build("GetSprites", new[] { typeof(GetSprites) }, Scenes.table);

        Dictionary<int, Dictionary<int, string>> table = new Dictionary<int, Dictionary<int, string>>();
        GetSprites.instance.GetDate("Test_Date", table);

        Assert.Equal(new[] { 1, 2 }, table.Keys);
        Assert.Equal("<color=#E4504DFF>Sword </color>", table[1][0]);
        Assert.Equal("3", table[1][1]);
        Assert.Equal("a|b", table[1][2]);
        Assert.Equal("Plain", table[2][0]);
    }
}
