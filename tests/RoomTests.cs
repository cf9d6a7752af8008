/*
 * Plays each room's puzzle directly. A test loads that chapter, ends the opening dialog with
 * Play.EndDialog, turns with Turn and clicks the puzzle pieces, then checks what shows and the
 * room's data in ClientData. Expected texts come from the OS data table through OS, so the
 * assertions follow edits to that table. Skip and Turn add fixed waits after each click or swipe
 * so the next step meets a settled screen. Most puzzles take a first click that only describes the
 * object and a second click that opens it.
 */
using GuiltyGate.Data;
using SybeVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each room's own puzzle, played from the room's debug save.
/// </summary>
public class RoomTests
{
    /// <summary>
    /// Fetched from Services on each use, so it reflects whatever data is loaded at the time.
    /// </summary>
    private static ClientData Client
    {
        get { return Services.Get<ClientData>(); }
    }

    private static string Text(string name)
    {
        GameObject shown = Player.Find(name);
        // Returns null when the object isn't found, so a check against an absent label fails by
        // value rather than throwing.
        return shown == null ? null : shown.GetComponent<Text>().text;
    }

    private static string OS(string key)
    {
        // Looks up the Description of the OS data row with this key.
        return Services.Get<DataManager>().GetDataType<OSDataType>().GetData(key).Description;
    }

    private static float Alpha(string name)
    {
        // Reads the alpha of the Image color: 0 when hidden and 1 when fully shown, as in the
        // panel test.
        return Player.Find(name).GetComponent<Image>().color.a;
    }

    private static void Turn(string direction, int times = 1)
    {
        for (int i = 0; i < times; ++i)
        {
            Player.Swipe(direction);
            // Two seconds per turn lets the view settle before the next swipe.
            Player.Wait(2);
        }
    }

    private static void Skip()
    {
        Play.Click("SkipButton");
        // Half a second after Skip lets the description close.
        Player.Wait(0.5f);
    }

    [Fact]
    public void Room1SwitchTurnsTheLightsOff()
    {
        Play.Chapter("001");
        Play.EndDialog();
        // The first click only describes the switch and turns it on. After Skip, a second click
        // turns the lights off: the code lights and the switch go dark, and the north map swaps to
        // its off texture.
        Play.Click("TrueSwitch");
        Assert.Equal(OS("FirstSwitch"), Text("Description"));
        Assert.True(Play.Shows("Switch_On"));
        Skip();
        Play.Click("TrueSwitch");
        Player.Wait(1);
        Assert.Equal(OS("FirstSwitchOff"), Text("Description"));
        Assert.True(Play.Shows("Code_Off") && !Play.Shows("Switch_On") && !Play.Shows("Code_On"));
        Assert.Contains("Background Maps/1/N_Off", Player.Show());
        Skip();
        Turn("right");
        // In the dark, the shelf to the right shows its off-state text.
        Play.Click("Shelf_Off");
        Assert.Equal(OS("Shelf_Off"), Text("Description"));
    }

    [Fact]
    public void Room2WaterButtonFillsOnlyItsGroup()
    {
        Play.Chapter("002");
        Play.EndDialog();
        Turn("left");
        // The first press only describes, and the button stays off until the second press. That
        // press turns on button 0 alone and leaves button 1 off. One turn further, storage 0 is
        // filled and storage 1 is empty.
        Play.Click("WaterButtonOff_0");
        Skip();
        Assert.True(Play.Shows("WaterButtonOff_0"));
        Play.Click("WaterButtonOff_0");
        Skip();
        Assert.True(Play.Shows("WaterButtonOn_0") && !Play.Shows("WaterButtonOff_0"));
        Assert.True(Play.Shows("WaterButtonOff_1"));
        Turn("left");
        Assert.True(Play.Shows("WaterStorageOn_0") && Play.Shows("WaterStorageOff_1"));
    }

    [Fact]
    public void Room3CoinsBuyABookForTheBox()
    {
        Play.Chapter("003");
        Play.EndDialog();
        Turn("left", 2);
        // The first coin click only describes; taking the three coins then leaves leftCoin at 30.
        Play.Click("Coin_1");
        Skip();
        foreach (string coin in new[] { "Coin_1", "Coin_2", "Coin_3" })
        {
            Play.Click(coin);
            Player.Wait(0.2f);
        }
        Assert.False(Play.Shows("Coin_1"));
        Assert.Equal(30, Client.Level_03.Data.leftCoin);
        Turn("left", 2);
        Play.Click("VendingMachine");
        Skip();
        Play.Click("VendingMachine");
        Player.Wait(1);
        // Book 1 costs ten coins: the counter goes from x30 to x20, the book shows as sold, and it
        // joins the normal items.
        Assert.Equal("x30", Text("CoinText"));
        Play.Click("Book_1");
        Assert.Equal("x20", Text("CoinText"));
        Assert.True(Play.Shows("Book_1_Sold"));
        Assert.Contains("Book 1", Play.Game.Data.NormalItem);
        Play.Click("ExitButton");
        Player.Wait(1);
        // A bought book brings Phrodite's second hint.
        Play.Click("Phrodite");
        // With a book bought, Phrodite opens dialog 117 of chapter 3.
        Assert.Contains("[analytics] Dialog:3:117", Player.Output);
        Play.EndDialog();
        Turn("left");
        Assert.False(Play.Shows("Book_1"));
        Play.Click("EmptyBox");
        Skip();
        Play.Click("EmptyBox");
        Player.Wait(1);
        Play.Click("Book_0_On");
        // A drag given Background as its third argument leaves the book showing with no number.
        // The plain drag onto BookStorage_0 places it and shows BookNumber_0.
        Player.Drag("Book_0_Cursor", "BookStorage_0", "Background");
        Player.Wait(0.5f);
        Assert.True(Play.Shows("Book_0_On") && !Play.Shows("BookNumber_0"));
        Player.Drag("Book_0_Cursor", "BookStorage_0");
        Player.Wait(0.5f);
        Assert.True(Play.Shows("BookNumber_0") && !Play.Shows("Book_0_On") && !Play.Shows("Book_1_On"));
    }

    [Fact]
    public void Room3GramChosenOpensTheDoor()
    {
        Play.Chapter("003");
        Play.EndDialog();
        Play.Click("Code_N");
        Player.Wait(1);
        // The north code moves play on. Choosing the gram's option sets CurrentLevelOption, after
        // which the door gives dialog 215.
        Play.Code("3179");
        Play.Click("Button_OK");
        Player.Wait(1);
        Play.EndDialog();
        Turn("left");
        Play.Click("Gram");
        Play.EndDialog();
        Player.Wait(1);
        Play.Click("OptionBase(Clone)");
        Play.EndDialog();
        Assert.True(Play.Game.Data.CurrentLevelOption);
        Turn("right");
        Play.Click("DoorOpen");
        Assert.Contains("[analytics] Dialog:3:215", Player.Output);
    }

    [Fact]
    public void Room4CardUnlocksThePanels()
    {
        Play.Chapter("004");
        Play.EndDialog();
        Turn("left");
        Play.Click("Item_03");
        Player.Wait(1);
        // Before the card is taken, the panel's English layer is hidden at alpha 0.
        Assert.Equal(0, Alpha("English_03"));
        Turn("left", 2);
        Play.Click("IC Card");
        Player.Wait(1);
        Play.EndDialog();
        // Three slides, one per card, set pickUpCard. The panel then shows its first text with the
        // English layer at alpha 1 and the number layer at 0, and the code pad shows its OK
        // button.
        for (int i = 0; i < 3; ++i)
        {
            Player.Slide("Slider", 1);
            Player.Wait(2);
        }
        Play.EndDialog();
        Assert.True(Client.Level_04.Data.pickUpCard);
        Turn("left", 2);
        Play.Click("Item_03");
        Player.Wait(1);
        Assert.Equal(OS("FirstPanel"), Text("Description"));
        Assert.Equal(1, Alpha("English_03"));
        Assert.Equal(0, Alpha("Number_03"));
        Skip();
        Turn("right");
        Play.Click("Code_N");
        Player.Wait(1);
        Assert.True(Play.Shows("Button_OK"));
    }

    [Fact]
    public void Room5CodeIsBlockedBeforeDialog53()
    {
        Play.Chapter("005");
        Play.EndDialog();
        Play.Click("Code_N");
        Player.Wait(1);
        // Straight after loading, the code pad gives its block text and no OK button.
        Assert.Equal(OS("CodeBlock"), Text("Description"));
        Assert.False(Play.Shows("Button_OK"));
    }

    [Fact]
    public void Room5KeyOpensTheLocksInOrder()
    {
        Play.Chapter("005");
        Play.EndDialog();
        Turn("left");
        Play.EndDialog();
        Turn("left");
        // Two turns left, with a dialog after the first, reach the key, which sets hasKey.
        Play.Click("Key");
        Assert.True(Client.Level_05.Data.hasKey);
        Turn("right");
        Play.Click("Painting_Lock");
        Player.Wait(1);
        // Key_1 with two clicks while lock 0 is still shut leaves lock 1 showing, so the locks
        // must go in order.
        Play.Click("Chain");
        Play.Click("Key_1");
        Play.Click("Lock_1");
        Play.Click("Lock_1");
        Player.Wait(2);
        Assert.True(Play.Shows("Lock_1"));
        // Each lock is opened in turn with its own key: after i clicks it still shows, and one
        // more click removes it. The six keys used here, 0 to 4 and 6, leave curUnlock at 6.
        foreach (int i in new[] { 0, 1, 2, 3, 4, 6 })
        {
            Play.Click("Key_" + i);
            for (int n = 0; n < i; ++n)
            {
                Play.Click("Lock_" + i);
            }
            Player.Wait(2);
            Assert.True(Play.Shows("Lock_" + i));
            Play.Click("Lock_" + i);
            Player.Wait(2);
            Assert.False(Play.Shows("Lock_" + i));
        }
        Assert.True(Play.Shows("PaintingCloth"));
        // With all locks open, the chain click removes the cloth within three seconds.
        Play.Click("Chain");
        Player.Wait(3);
        Assert.False(Play.Shows("PaintingCloth"));
        Assert.Equal(6, Client.Level_05.Data.curUnlock);
    }

    [Fact]
    public void Room6NOrangeBookHoldsTheNote()
    {
        Play.Chapter("06N");
        Play.EndDialog();
        Turn("left", 3);
        // The orange book sets HasOrangeBook; taking its piece shows the content page, hides the
        // book and sets HasOrangeNote.
        Play.Click("Orange Book");
        Player.Wait(1);
        Assert.True(Client.Level_06N.Data.HasOrangeBook);
        Play.Click("Piece");
        Player.Wait(1);
        Assert.True(Play.Shows("Content_Orange_1") && !Play.Shows("Orange Book"));
        Assert.True(Client.Level_06N.Data.HasOrangeNote);
        Play.Click("ExitButton");
        Player.Wait(1);
        Play.Click("Blue Book");
        Player.Wait(1);
        // The blue book takes two clicks to show its content.
        Play.Click("Blue Book");
        Player.Wait(1);
        Assert.True(Play.Shows("Content_Blue"));
    }

    [Fact]
    public void Room6WPianoAndNotationCode()
    {
        Play.Chapter("06W");
        Play.EndDialog();
        Turn("left", 2);
        Play.Click("DeadMan");
        Player.Wait(1);
        Play.Click("TextButton");
        Player.Wait(1);
        Play.Click("TextButton");
        Player.Wait(2);
        Play.EndDialog();
        Turn("left");
        Play.Click("Piano");
        // The piano's first click describes it, and the second opens its screen.
        Assert.Equal(OS("FirstPiano"), Text("Description"));
        Skip();
        Play.Click("Piano");
        Player.Wait(1);
        Assert.True(Play.Shows("PianoScreen"));
        Play.Click("ExitButton");
        Player.Wait(1);
        Turn("left");
        Play.Click("Notation_Lock");
        Skip();
        Play.Click("Notation_Lock");
        Player.Wait(1);
        Play.Click("CodeButton");
        // A wrong two-digit entry keeps the code showing. After Exit and a new try, the right
        // entry shows the notation, removes the lock and sets NotationUnlock.
        Play.Click("5");
        Play.Click("8");
        Assert.True(Play.Shows("Code"));
        Play.Click("ExitButton");
        Play.Click("CodeButton");
        Play.Click("5");
        Play.Click("7");
        Assert.True(Play.Shows("Notation") && !Play.Shows("Lock"));
        Assert.True(Client.Level_06W.Data.NotationUnlock);
    }
}
