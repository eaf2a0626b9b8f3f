/*
 * Drives the menu through the text Host: each test builds a new Host, sends commands such as click
 * or hover, and checks the returned screen text or the state of named objects.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void StartButtonLoadsMainWithNoCheckError()
    {
        // Standard error is swapped for a buffer so that any message written while Main loads can
        // be checked afterwards.
        var errors = new StringWriter();
        var standardError = Console.Error;
        Console.SetError(errors);
        try
        {
            var host = new Host();
            Assert.StartsWith("== MainMenu ==", host.Screen());
            Assert.StartsWith("== Main ==", host.Run("click StartButton"));
        }
        finally
        {
            // Restoring the stream in finally keeps later tests writing to the real stream even
            // when an assertion above fails.
            Console.SetError(standardError);
        }
        // An empty buffer means that clicking through to Main wrote nothing to standard error.
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void HelpButtonsShowAndHideTheHelp()
    {
        var host = new Host();
        Assert.Contains("help: shown", host.Run("click HelpButton"));
        Assert.Contains("help: hidden", host.Run("click CloseHelpButton"));
    }

    [Fact]
    public void HoveredButtonTakesItsHoverColour()
    {
        var host = new Host();
        var normal = Get<SpriteRenderer>("StartButton").color;
        host.Run("hover StartButton");
        // The colour is read again after each hover, and moving the hover to another button must
        // give the first button back its original colour.
        Assert.NotEqual(normal, Get<SpriteRenderer>("StartButton").color);
        host.Run("hover HelpButton");
        Assert.Equal(normal, Get<SpriteRenderer>("StartButton").color);
    }

    [Fact]
    public void UnknownCommandsAndPathsAreSaidInOneLine()
    {
        var host = new Host();
        Assert.StartsWith("unknown command 'jump'", host.Run("jump"));
        Assert.StartsWith("nothing found at 'Nowhere/3'", host.Run("click Nowhere/3"));
        // StartButton exists, yet adding /0 still gives the not-found message for the whole path.
        Assert.StartsWith("nothing found at 'StartButton/0'", host.Run("click StartButton/0"));
    }
}
