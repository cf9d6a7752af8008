/*
 * Drives whole-game flows by scripted clicks on the shared screens, starting either from a new
 * game or from a chapter loaded with Play.Chapter. Run turns a semicolon-separated script into
 * waits, swipes, slides and clicks. Text, Texture, View and Count read the shown labels, texture
 * names and clone counts back out for the assertions. Each test must start or load a game before
 * calling Run, and the waits in the scripts give timed transitions room to finish before the next
 * step. The long Play constants replay a chapter up to the point where a test takes over and
 * checks.
 */
using System.Linq;
using GuiltyGate.Data;
using SybeVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's shared screens, played by clicks from a new game or a chapter's debug save.
/// </summary>
public class GameTests
{
    // Clicks as the play lists do: "wait N", "swipe left|right", "slide NAME V", else a click;
    // "NAME*N" clicks N times.
    private static void Run(string script)
    {
        // Steps are split on semicolons and trimmed, and empty steps are dropped, so a trailing
        // ';' or the ';' joining two constants adds nothing; for example 'OKButton; wait 1;' gives
        // just the steps 'OKButton' and 'wait 1'.
        foreach (string step in script.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
        {
            // Only the first word picks the kind of step, so click names holding spaces, such as
            // 'IC Card' or 'Walk away.', still fall through to the click branch whole.
            string[] words = step.Split(' ');
            if (words[0] == "wait")
            {
                // The invariant culture keeps '0.5' parsing as half a second whatever decimal
                // separator the machine uses.
                Player.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (words[0] == "swipe")
            {
                Player.Swipe(words[1]);
            }
            else if (words[0] == "slide")
            {
                // The name is cut from after 'slide ' (six characters) to before the last two,
                // which takes the value to be one character: 'slide Slider 1' has length 14 and
                // gives Substring(6, 6), which is 'Slider'. The value word itself is not parsed;
                // Slide is given 1, and a false result fails the test with the step as the
                // message.
                Assert.True(Player.Slide(step.Substring(6, step.Length - 8), 1), step);
            }
            else
            {
                // The last '*' splits the name from a repeat count: 'NextButton*2' gives star 10,
                // the name 'NextButton' and two clicks; with no '*', star is -1 and the whole step
                // is clicked once.
                int star = step.LastIndexOf('*');
                for (int i = star < 0 ? 1 : int.Parse(step.Substring(star + 1)); i > 0; --i)
                {
                    Play.Click(star < 0 ? step : step.Substring(0, star));
                }
            }
        }
    }

    private static string Text(string name)
    {
        return Player.Find(name).GetComponent<Text>().text;
    }

    private static string Texture(string name)
    {
        // Returns the name of the texture a RawImage shows, which the character-info test compares
        // with names such as 'IT_Info'.
        return Player.Find(name).GetComponent<RawImage>().texture.name;
    }

    private static string View()
    {
        // The room view is the first child of BackgroundScreen, and its texture name is what the
        // swipe test reads as the direction faced, such as 'W' or 'N'.
        return Player.Find("BackgroundScreen").transform.GetChild(0).GetComponent<RawImage>().texture.name;
    }

    private static int Count(string name)
    {
        // Counts the lines of Player.Show's listing whose trimmed text starts with the name, so
        // 'OptionBase(Clone)' counts the option buttons on screen, two at the prologue's choice.
        // Being a prefix match, it also counts longer names that begin the same way.
        return Player.Show().Split('\n').Count(l => l.Trim().StartsWith(name));
    }

    private static void NewGame()
    {
        // Starts fresh, then clicks Start and waits four seconds so the opening screen is up
        // before any test step runs.
        Play.Start();
        Run("StartButton; wait 4");
    }

    /// <summary>
    /// Clicks through the opening dialog chain of a new game, two Next clicks per line: the first
    /// completes the typed text and the second moves on.
    /// </summary>
    private const string Prologue = "OKButton; wait 1; NextButton*2; wait 1; NextButton*2; wait 1; NextButton*2; wait 1";

    [Fact]
    public void DialogTypesFollowsNextAndSavesShown()
    {
        NewGame();
        // A new game opens on the system text rather than a dialog, so no Next button shows yet.
        Assert.Equal("Prologue opening. Swipe left or right to look around.", Text("SystemDescription"));
        Assert.False(Play.Shows("NextButton"));
        Run("OKButton; wait 1");
        Assert.Equal("Me", Text("Title"));
        string line = Text("Description");
        // Right after the dialog opens, the line is still typing: its text is non-empty but
        // shorter than the full line, and the first Next then completes it.
        Assert.True(line.Length > 0 && line.Length < "Prologue: waking up in a strange room.".Length, line);
        Run("NextButton");
        Assert.Equal("Prologue: waking up in a strange room.", Text("Description"));
        Run("NextButton; wait 0.5");
        Assert.Equal("Phrodite", Text("Title"));
        // Dialog 2 is recorded as shown as soon as it appears.
        Assert.Contains("2", Play.Game.Data.ShowDialogs);
        Run("NextButton*2; wait 0.5");
        // After starting again with true, the shown list still holds dialogs 1 and 3 as well.
        Play.Start(true);
        Assert.Contains("1", Play.Game.Data.ShowDialogs);
        Assert.Contains("3", Play.Game.Data.ShowDialogs);

        // The chain's last line, not a shown one, is resumed.
        Run("StartButton; wait 4; NextButton");
        Assert.Equal("Prologue: Phrodite asks me to look around.", Text("Description"));
        Run("NextButton; wait 1");
        // Once the resumed chain ends, the dialog screen closes.
        Assert.False(Play.Shows("DialogScreen"));
    }

    [Fact]
    public void OptionsGoToDialogChapterOrClose()
    {
        NewGame();
        // Plays the prologue, turns left into the map dialog and clicks through to the choice,
        // where two option buttons are expected.
        Run(Prologue + "; swipe left; wait 2; NextButton*2; wait 1; NextButton*2; wait 2");
        Assert.Equal(2, Count("OptionBase(Clone)"));
        Play.Click("Walk away.");
        Player.Wait(1);
        Assert.False(Play.Shows("OptionScreen"));
        Assert.False(Play.Shows("DialogScreen"));
        // Choosing 'Walk away.' closes both the option and the dialog screens and is logged as
        // option 1 of chapter 0.
        Assert.True(Play.Printed("Option:0:1"));

        Play.Chapter("06N");
        Run(Play6N + "; Phrodite; wait 1; NextButton*2; wait 1; OptionBase(Clone); wait 1");
        // Clicking the option at the end of the room 6N script logs option 1 and then dialog 113
        // of that chapter.
        Assert.True(Play.Printed("Option:6N:1") && Play.Printed("Dialog:6N:113"));
        // Room 5's saved data gets its key flag here, so that when the next option takes play back
        // to chapter 5 the painting lock can be opened, as checked at the end.
        Services.Get<ClientData>().Level_05.Data.hasKey = true;
        Run("NextButton*2; wait 1; DoorOpen; wait 1; NextButton*4; wait 1; OptionBase(Clone); wait 5; NextButton");
        // The option leads back to chapter 5: LastChapter is '5', dialog 217 is shown and 218 is
        // not, and the line shown is the one for coming back.
        Assert.Equal("5", Play.Game.Data.LastChapter);
        Assert.Contains("217", Play.Game.Data.ShowDialogs);
        Assert.DoesNotContain("218", Play.Game.Data.ShowDialogs);
        Assert.Equal("Room 5, after coming back: the other door is still open.", Text("Description"));

        // Room 5's painting opens again after coming back, with the key taken before.
        Run("NextButton; wait 1; swipe left; wait 2; Painting_Lock; wait 1");
        Assert.True(Play.Shows("LockPaintingScreen"));
        Run("ExitButton; wait 2");
        // Leaving the lock screen returns to the main UI with the painting lock still in the room.
        Assert.True(Play.Shows("Painting_Lock") && Play.Shows("MainUIScreen"));
    }

    [Fact]
    public void SwipesTurnTheViewWithMapDialogs()
    {
        NewGame();
        Run("swipe left; wait 2");
        // A swipe on a new game, before any dialog, turns the view to 'W'.
        Assert.Equal("W", View());
        Run(Prologue + "; swipe left; wait 2");
        Assert.Equal("Klater", Text("Title"));
        // The map dialog starts with the swipe, and the view stays 'W' until that dialog and its
        // choice are done.
        Assert.Equal("W", View());
        Run("NextButton*2; wait 1; NextButton*2; wait 2; OptionBase(Clone); wait 1; NextButton*2; wait 2");
        Assert.Equal("W", View());
        Run("swipe left; wait 2; NextButton");
        // The next left swipe turns the view to 'N' and starts that view's own map dialog.
        Assert.Equal("N", View());
        Assert.Equal("Prologue: Phrodite finds the door to the north.", Text("Description"));
    }

    [Fact]
    public void InnerMonologueShowsAndSkips()
    {
        Play.Chapter("001");
        // From chapter 1, clicking the wrong code after the opening lines shows an inner line in
        // the description with no dialog screen; Skip then closes it along with the OS screen.
        Run("NextButton*4; wait 1; swipe right; wait 2; WrongCode; wait 1");
        Assert.Equal("That is not the way out.", Text("Description"));
        Assert.False(Play.Shows("DialogScreen"));
        Run("SkipButton; wait 1");
        Assert.False(Play.Shows("OSScreen"));
    }

    [Fact]
    public void AFlashEndsInItsDialogOnlyWhenItIsOver()
    {
        Play.Chapter("000");
        Play.EndDialog();
        // Sends the flash event with dialog key '45' as its data. The flash ends between 2.0 and
        // 2.2 seconds: dialog 45 is not logged at 2.0 s but is by 2.2 s.
        SybeVo.Services.Get<SybeVo.Event.EventManager>().SendEvent("EVENT_TRIGGER_FLASH", "45");
        Player.Wait(2.0f);
        Assert.False(Play.Printed("Dialog:0:45"));
        Player.Wait(0.2f);
        Assert.True(Play.Printed("Dialog:0:45"));
    }

    [Fact]
    public void CodePadRefusesWrongAndOpensOnRight()
    {
        Play.Chapter("002");
        Run("NextButton*6; wait 1; Code_N; wait 1; 1; 1; 1; 1; Button_OK; wait 1");
        // The wrong entry is refused: an error is printed, the code screen stays and the level is
        // not cleared.
        Assert.True(Play.Printed("CodeError"));
        Assert.True(Play.Shows("CodeScreen"));
        Assert.False(Play.Game.Data.CurrentLevelClear);
        // Back does not close the pad at once: it still shows 0.1 s later and is gone by 0.4 s.
        Run("BackButton; wait 0.1");
        Assert.True(Play.Shows("CodeScreen"));
        Player.Wait(0.3f);
        Assert.False(Play.Shows("CodeScreen"));
        Run("Code_N; wait 1; 2; 4; 6; 8; Button_OK; wait 1");
        // The right entry clears the level and logs both the level end and its time.
        Assert.True(Play.Game.Data.CurrentLevelClear);
        Assert.True(Play.Printed("Level:2:End") && Play.Printed("Level:2:Time"));
        Run("OKButton; NextButton*2; wait 1");
        // After the result and dialog lines, the door is shown open.
        Assert.True(Play.Shows("DoorOpen"));
    }

    [Fact]
    public void CardsSlideInTurnAndBecomeKeyItems()
    {
        Play.Chapter("004");
        // Right after the first card slide the slider is hidden and no key item is held yet.
        Run("NextButton*6; wait 2; swipe right; wait 2; IC Card; wait 1; NextButton*2; wait 1; slide Slider 1");
        Assert.False(Play.Shows("Slider"));
        Assert.Empty(Play.Game.Data.KeyItem);
        // Within two seconds the slider is back and the first card, Gold, has been added.
        Player.Wait(2);
        Assert.True(Play.Shows("Slider"));
        Assert.Equal(new[] { "Gold Card" }, Play.Game.Data.KeyItem);
        Run("slide Slider 1; wait 2; slide Slider 1; wait 2; NextButton");
        // Key items keep the order the cards were slid in: Gold, Blue, Silver.
        Assert.Equal(new[] { "Gold Card", "Blue Card", "Silver Card" }, Play.Game.Data.KeyItem);
        Assert.Equal("Room 4: three key cards. Keep them.", Text("Description"));
    }

    [Fact]
    public void ComputerLogsInByCardsAndShowsTheEmail()
    {
        Play.Chapter("005");
        // Replays room 5 up to the computer, which opens on its screen background.
        Run(Play5 + "; Computer; wait 1");
        Assert.True(Play.Shows("ScreenBackground"));
        // After each card slide the computer shows again with the slider hidden; three slides, one
        // per card, lead to the log-in line.
        Run("NextButton; wait 1; slide Slider 1; wait 2");
        Assert.True(Play.Shows("Computer") && !Play.Shows("Slider"));
        Run("NextButton; wait 1; slide Slider 1; wait 2; NextButton; wait 1; slide Slider 1; wait 2; NextButton; wait 1; NextButton");
        Assert.Equal("Room 5 laptop: the gold card logs us in.", Text("Description"));
        // After the log-in lines TextButton shows, and clicking it leads to the email line.
        Run("NextButton; wait 1; NextButton*2; wait 1; NextButton; wait 0.1; TextButton; wait 1");
        Assert.True(Play.Shows("TextButton"));
        Run("TextButton; wait 2; NextButton");
        Assert.Equal("Room 5 email: one door leads on; the choice is ours.", Text("Description"));
    }

    [Fact]
    public void InventoryShowsTabsAndDetail()
    {
        Play.Chapter("005");
        // The inventory opens with no items in its first tab; the key tab lists the three cards,
        // and the normal tab is empty again.
        Run("NextButton*6; wait 2; ItemButton; wait 1");
        Assert.Equal(0, Count("BaseItem(Clone)"));
        Run("KeyItem; wait 1");
        Assert.Equal(3, Count("BaseItem(Clone)"));
        Run("BaseItem(Clone); wait 1");
        // Clicking the first listed card shows its description, and switching tabs clears the
        // description to an empty string.
        Assert.Equal("A silver key card.", Text("ItemDescription"));
        Run("NormalItem; wait 1");
        Assert.Equal(0, Count("BaseItem(Clone)"));
        Assert.Equal("", Text("ItemDescription"));
        Run("BackButton; wait 1");
        Assert.False(Play.Shows("ItemUIScreen"));
    }

    [Fact]
    public void CharacterInfoShowsEachCharacter()
    {
        Play.Chapter("005");
        Run("NextButton*6; wait 2; CharacterButton; wait 1");
        // The character screen opens on Router, and Button_IT swaps both the picture and the info
        // texture to IT's.
        Assert.Equal("Router", Texture("CharacterImage"));
        Run("Button_IT; wait 1");
        Assert.Equal("IT", Texture("CharacterImage"));
        Assert.Equal("IT_Info", Texture("CharacterInfo"));
        Run("BackButton; wait 1");
        Assert.False(Play.Shows("CharacterInfoScreen"));
    }

    [Fact]
    public void ChapterChangesThroughLoadingAndTheEndGoesToTitle()
    {
        Play.Chapter("004");
        // Plays chapter 4 to the open door; the loading screen is up 1.5 s after the last Next.
        Run(Play4);
        Run("DoorOpen; wait 1; NextButton*2; wait 1.5");
        Assert.True(Play.Shows("LoadingScreen"));
        // Level 5 starts only once loading ends: it is not logged while the screen shows, and is
        // logged a second later when the screen is gone, with LastChapter now '5'.
        Assert.False(Play.Printed("Level:5:Start"));
        Player.Wait(1);
        Assert.False(Play.Shows("LoadingScreen"));
        Assert.True(Play.Printed("Level:5:Start"));
        Assert.Equal("5", Play.Game.Data.LastChapter);

        Play.Chapter("06W");
        // Plays chapter 6W to its final choice; the title screen appears only after four more
        // lines and three seconds.
        Run(Play6W);
        Assert.False(Play.Shows("TitleScreen"));
        Run("NextButton*4; wait 3");
        Assert.True(Play.Shows("TitleScreen") && Play.Shows("StartButton"));
        // At the end the room background is no longer shown.
        Assert.False(Play.Shows("BackgroundScreen"));

        // The end means a new game.
        Run("StartButton; wait 4");
        // Starting after the end resets LastChapter to '0' and opens on the prologue's system
        // text.
        Assert.Equal("0", Play.Game.Data.LastChapter);
        Assert.Equal("Prologue opening. Swipe left or right to look around.", Text("SystemDescription"));
    }

    /// <summary>
    /// Plays chapter 4 from its save to just before the door: it takes the three cards, uses the
    /// panel and the gram dialogs, and enters the north code.
    /// </summary>
    private const string Play4 = "NextButton*6; wait 2; swipe right; wait 2; IC Card; wait 1; NextButton*2; wait 1;"
        + "slide Slider 1; wait 2; slide Slider 1; wait 2; slide Slider 1; wait 2; NextButton*2; wait 1; OKButton; wait 1;"
        + "swipe left; wait 2; swipe left; wait 2; Item_03; wait 1; SkipButton; wait 2; Item_03; wait 1; swipe left; wait 2;"
        + "Gram; wait 1; NextButton*2; wait 1; Gram; wait 1; NextButton*2; wait 1; Gram; wait 1; NextButton*2; wait 1;"
        + "swipe left; wait 2; swipe left; wait 2; Code_N; wait 1; 4; 0; 5; 2; Button_OK; wait 1; OKButton; wait 1;"
        + "NextButton*2; wait 1";

    /// <summary>
    /// Plays chapter 5 from its save through the computer, the painting locks and the west code,
    /// ending two right turns past the west door.
    /// </summary>
    private const string Play5 = "NextButton*6; wait 2; Code_N; wait 1; SkipButton; wait 1; swipe left; wait 2;"
        + "NextButton*6; wait 2; Computer; wait 1; NextButton*2; wait 1; Painting_Lock; wait 1; NextButton*2; wait 1;"
        + "swipe left; wait 2; Phrodite; wait 1; NextButton*2; wait 1; Key; wait 1; Gram; wait 1; NextButton*2; wait 1;"
        + "Gram; wait 1; NextButton*2; wait 1; swipe right; wait 2; Painting_Lock; wait 1; Key_0; Lock_0; wait 2;"
        + "Key_1; Lock_1*2; wait 2; Key_2; Lock_2*3; wait 2; Key_3; Lock_3*4; wait 2; Key_4; Lock_4*5; wait 2;"
        + "Key_6; Lock_6*7; wait 2; Chain; wait 3; ExitButton; wait 2; swipe right; wait 2; swipe right; wait 2;"
        + "NextButton*2; wait 1; OKButton; wait 1; NextButton*2; wait 1; swipe right; wait 2; Code_W; wait 1;"
        + "5; 8; 1; 3; Button_OK; wait 1; OKButton; wait 1; NextButton*2; wait 1; DoorOpen_W; wait 1; NextButton*2;"
        + "wait 1; swipe right; wait 2; swipe right; wait 2";

    /// <summary>
    /// Plays chapter 6N through the doll, the books and the north code, up to the point where
    /// clicking Phrodite starts the choice that the options test makes.
    /// </summary>
    private const string Play6N = "NextButton*6; wait 1; swipe left; wait 2; Doll; wait 1; TextButton; wait 1; TextButton;"
        + "wait 2; slide Slider 1; wait 2; NextButton*4; wait 1; TextButton; wait 2; NextButton*4; wait 1; Macaroon;"
        + "NextButton*4; wait 1; swipe left; wait 2; Menu; wait 1; ExitButton; wait 1; swipe left; wait 2; Orange Book;"
        + "wait 1; Piece; wait 1; swipe left; wait 1; swipe left; wait 1; ExitButton; wait 1; Blue Book; wait 1; Blue Book;"
        + "wait 1; ExitButton; wait 1; swipe left; wait 2; Jin; NextButton*2; wait 1; Code_N; wait 1; 6; 3; 9; 0;"
        + "Button_OK; wait 1; NextButton*4; wait 1";

    /// <summary>
    /// Plays chapter 6W through the dead man, the piano, the notation lock, the west code and the
    /// door, then makes the final option that leads to the end.
    /// </summary>
    private const string Play6W = "NextButton*8; wait 1; swipe left; wait 2; swipe left; wait 2; DeadMan; wait 1;"
        + "TextButton; wait 1; TextButton; wait 2; NextButton*4; wait 1; swipe left; wait 2; Piano; wait 1; SkipButton;"
        + "wait 1; Piano; wait 1; ExitButton; wait 1; Gram; NextButton*2; wait 1; swipe left; wait 2; Notation_Lock;"
        + "wait 1; SkipButton; wait 1; Notation_Lock; wait 1; CodeButton; wait 1; 5; 7; wait 1; Notation; wait 1;"
        + "ExitButton; wait 1; swipe right; wait 2; Gram; NextButton*2; wait 1; swipe left; wait 2; Code_W; wait 1;"
        + "7; 1; 4; 6; Button_OK; wait 1; NextButton*4; wait 1; IT; wait 1; NextButton*2; wait 1; OptionBase(Clone);"
        + "wait 1; NextButton*2; wait 1; swipe left; wait 2; DoorOpen; wait 1; NextButton*4; wait 4; NextButton*4;"
        + "wait 1; OptionBase(Clone); wait 1";
}
