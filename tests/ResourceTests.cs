/*
 * Checks the game's resources from two sides. Paths gathered from the source's string literals,
 * the chapter tables and fixed name patterns must all load. The JSON tables' cross-references must
 * point at rows that exist. Table loads a JSON text asset through Resources and deserializes it
 * into rows for both tests. The link checks are collected and asserted at the end, so one run
 * lists every broken link.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GuiltyGate.Data;
using SybeVo.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Every view, texture, clip and table that the code or the data names can be loaded, the
/// tables' keys lead to rows that exist, and a play-once chain ends on a play-once row.
/// </summary>
public class ResourceTests
{
    /// <summary>
    /// The source tree is reached by climbing four folders from the test output directory, so the
    /// build layout must keep that depth.
    /// </summary>
    private static readonly string Source = Path.Combine(System.AppContext.BaseDirectory, "..", "..", "..", "..", "src");

    private static T[] Table<T>(string path)
    {
        // A missing asset makes Resources.Load return null, so .text throws and the test fails
        // there.
        return JsonConverter.DeserializeClasses<T>(Resources.Load<TextAsset>(path).text);
    }

    [Fact]
    public void EveryPathTheCodeOrTheDataNamesLoads()
    {
        Player.Reset();
        var paths = new List<string>();
        // Matches quoted paths under the known folders. It leaves out any path with '{' (an
        // interpolation hole) and any ending in '/' or '_', since those are prefixes joined to a
        // number elsewhere. 'Loading/Loading_' is skipped for that reason, and its six full names
        // are added below.
        var literal = new Regex("\"((UI|Audio|Maps|Loading|CharacterInfo|Textures|Dialog|Item|TouchEffect|Database|DebugData)/[^\"{]*[^\"/_])\"");
        foreach (string file in Directory.GetFiles(Source, "*.cs", SearchOption.AllDirectories))
        {
            // Whole-line comments are skipped, but a path inside a comment after code on the same
            // line is still taken.
            foreach (string line in File.ReadLines(file).Where(l => !l.TrimStart().StartsWith("//")))
            {
                paths.AddRange(literal.Matches(line).Select(m => m.Groups[1].Value));
            }
        }
        // The bare table names are dropped; the chapter-suffixed tables are added per chapter
        // below.
        paths.RemoveAll(p => p == "Database/Dialog" || p == "Database/Option");
        for (int i = 1; i <= 6; ++i)
        {
            paths.Add("Loading/Loading_" + i);
            paths.Add("Textures/BookNumber_" + (i - 1));
        }
        foreach (string name in new[] { "Router", "IT", "Phrodite" })
        {
            paths.AddRange(new[] { "CharacterInfo/" + name, "CharacterInfo/" + name + "_Info", "CharacterInfo/" + name + "_Name" });
        }

        string[] chapters = { "000", "001", "002", "003", "004", "005", "06N", "06W" };
        foreach (string chapter in chapters)
        {
            paths.Add("DebugData/Level_" + chapter);
            paths.Add("Database/Option_" + chapter);
            foreach (DialogData dialog in Table<DialogData>("Database/Dialog_" + chapter))
            {
                // Each dialog row may name a character, a background and an option image; empty
                // ones are skipped.
                paths.AddRange(new[] { dialog.CharacterImage, dialog.BackgroundImage, dialog.OptionImage }.Where(p => !string.IsNullOrEmpty(p)));
            }
        }
        paths.AddRange(Table<MapData>("Database/Map").Select(m => m.Room));
        paths.AddRange(Table<ItemData>("Database/Item").Select(i => i.Resource));
        paths.AddRange(Table<ItemUIData>("Database/ItemUI").Select(i => i.Image).Where(p => !string.IsNullOrEmpty(p)));

        // The count floor keeps the check from passing when the regex or the tables found nothing.
        Assert.True(paths.Count > 100);
        // Object is UnityEngine.Object here; each distinct path is loaded once, and any null
        // result fails, naming the path.
        Assert.DoesNotContain(paths.Distinct(), p => Resources.Load<Object>(p) == null);
    }

    [Fact]
    public void DialogChainsCodesAndItemsLeadToRowsThatExist()
    {
        Player.Reset();
        var missing = new List<string>();
        // Each chapter's dialog table must have at least this many rows, which catches a table cut
        // short.
        var chapters = new Dictionary<string, int> { { "000", 46 }, { "001", 84 }, { "002", 201 }, { "003", 269 }, { "004", 211 }, { "005", 319 }, { "06N", 325 }, { "06W", 317 } };
        var items = Table<ItemData>("Database/Item").Select(i => i.Key).ToList();
        foreach (var chapter in chapters)
        {
            DialogData[] dialogs = Table<DialogData>("Database/Dialog_" + chapter.Key);
            var keys = dialogs.Select(d => d.Key).ToList();
            var options = Table<OptionData>("Database/Option_" + chapter.Key);
            // Keys must run '1', '2', and so on in order with no gaps, so a row's key equals its
            // position plus one.
            Assert.Equal(Enumerable.Range(1, keys.Count).Select(k => k.ToString()), keys);
            Assert.True(keys.Count >= chapter.Value, chapter.Key);

            foreach (DialogData d in dialogs)
            {
                Assert.False(string.IsNullOrEmpty(d.Description), chapter.Key + ":" + d.Key);
                // Links to next, save-after and flash dialogs must name rows of the same chapter;
                // null means no link.
                missing.AddRange(new[] { d.NextDialog, d.SaveAfterDialog, d.TriggerFlash }.Where(k => k != null && !keys.Contains(k)).Select(k => chapter.Key + " dialog " + k));
                missing.AddRange(d.TriggerOption.Where(o => !options.Any(x => x.Key == o)).Select(o => chapter.Key + " option " + o));
                // A play-once row other than row 1 whose next row plays every time is reported;
                // row 1 is exempt.
                if (d.TriggerOnce && d.Key != "1" && dialogs.Any(n => n.Key == d.NextDialog && !n.TriggerOnce))
                {
                    missing.Add(chapter.Key + " play-once chain ends on a replayed row " + d.NextDialog);
                }
                if (d.TriggerItem != null && !items.Contains(d.TriggerItem))
                {
                    missing.Add("item " + d.TriggerItem);
                }
            }
            missing.AddRange(options.Where(o => o.TriggerDialog != null && !keys.Contains(o.TriggerDialog)).Select(o => chapter.Key + " option dialog " + o.TriggerDialog));
        }
        foreach (ItemData item in Table<ItemData>("Database/Item"))
        {
            if (item.TriggerItem != null && !items.Contains(item.TriggerItem))
            {
                missing.Add("item " + item.TriggerItem);
            }
        }
        foreach (CodeData code in Table<CodeData>("Database/Code"))
        {
            Assert.Matches("^[0-9]{4}$", code.Answer);
            // Code keys are padded to a chapter name: '2' becomes '002', and '6N' becomes '06N'.
            string chapter = code.Key.PadLeft(3, '0');
            if (!Table<DialogData>("Database/Dialog_" + chapter).Any(d => d.Key == code.TriggerDialog))
            {
                missing.Add(chapter + " code dialog " + code.TriggerDialog);
            }
        }
        Assert.Empty(missing);
    }
}
