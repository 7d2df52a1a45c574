// The host's typed commands (issue "The host takes the player's input as typed commands and prints the screen").
using System.IO;
using Host;
using UnityEngine;
using Xunit;

public class CommandTests
{
    /// <summary>
    /// Runs the lines in order and collects all output in one writer. Each command must return
    /// true, meaning go on. The engine steps once after each, so the next command sees the result
    /// of the one before.
    /// </summary>
    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines)
        {
            Assert.True(Commands.Execute(line, output));
            Engine.Step();
        }
        return output.ToString();
    }

    [Fact]
    public void TypedCommandsPressButtonsWaitAndPrintTheScreen()
    {
        var app = Play.Start();
        var screen = Run("screen", "click Settings", "wait 1", "screen", "set UISoundSelector/Slider 40", "wait abc", "tap 10 abc",
            "set UISoundSelector/Slider abc", "drag Joystick a b", "click Nope", "click TopOther/Exit", "wait 1", "screen");
        // "panel  MainMenu", with two spaces, appears only in the first screen: the later screens
        // show Settings, then Quit. So parts[1] holds everything printed after the first screen.
        var parts = screen.Split("panel  MainMenu");
        Assert.Equal(2, parts.Length);
        Assert.Contains("panel  Settings", parts[1]);
        Assert.Contains("button UI Canvas/Panels/Settings/Back", parts[1]);
        Assert.Contains("nothing named Nope", parts[1]);
        Assert.Contains("panel  Quit", parts[1]);
        // Each malformed argument is printed back as an unknown command with its whole line.
        foreach (var line in new[] { "wait abc", "tap 10 abc", "set UISoundSelector/Slider abc", "drag Joystick a b" })
            Assert.Contains("unknown command: " + line, parts[1]);
        // Setting the slider to 40 gives a SoundLevel of 0.4.
        Assert.Equal(0.4f, app.model.Settings.SoundLevel, 3);
        // quit is the one command that returns false.
        Assert.False(Commands.Execute("quit", new StringWriter()));

        // Swaps the console's streams, so Main reads "screen" from input and writes to printed.
        // The finally block puts them back even if Main throws. The argument "abc" comes out as an
        // unknown command.
        var (input, output) = (System.Console.In, System.Console.Out);
        var printed = new StringWriter();
        System.Console.SetIn(new StringReader("screen"));
        System.Console.SetOut(printed);
        try { Program.Main(new[] { "abc" }); }
        finally { System.Console.SetIn(input); System.Console.SetOut(output); }
        Assert.Contains("unknown command: abc", printed.ToString());
        Assert.Contains("panel  MainMenu", printed.ToString());
    }
}
