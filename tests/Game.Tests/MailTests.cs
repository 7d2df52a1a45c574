// Support mail (issue "Support mail: send a message from the support dialog"). Needs the mail
// server on this machine that the test command .ci/test starts (.ci/mailserver.py); it keeps each mail in the
// Maildir SUPPORT_MAILDIR, which the test reads.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Mail;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

public class MailTests
{
    static readonly string Maildir = Environment.GetEnvironmentVariable("SUPPORT_MAILDIR")
        ?? Path.Combine(Path.GetTempPath(), "mail-game");

    /// <summary>The mails that arrived and mention the text, quoted-printable lines joined.</summary>
    static string[] Mails(string text) => Directory.Exists(Path.Combine(Maildir, "new"))
        ? Directory.GetFiles(Path.Combine(Maildir, "new")).Select(f => Regex.Replace(File.ReadAllText(f), "=\r?\n", ""))
            .Where(m => m.Contains(text)).ToArray()
        : new string[0];

    /// <summary>Runs frames until the condition holds, giving the mail up to 30 s of real time.</summary>
    static bool Until(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < 30) { Engine.Step(); Thread.Sleep(10); }
        return condition();
    }

    static void Fill(string email, string message)
    {
        Assert.Null(Commands.Set("Support/Email", email));
        Assert.Null(Commands.Set("Support/Message", message));
        Play.Click("Support/Apply");
    }

    [Fact]
    public void SupportDialogChecksTheFieldsThenMailsTheMessageWithTheAddress()
    {
        var app = Play.Start();
        var sent = false;
        app.model.Data.Mail.OnSendDone += () => sent = true;
        var player = "player" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Play.Click("TopMain/Support");

        Fill("bad", player + " can't find the dragon");
        Assert.Contains("Support/Email = bad  colour 1 0 0", Commands.Screen());
        Fill(player + "@example.com", "");
        Assert.Contains("Support/Message =   colour 1 0 0", Commands.Screen());
        Assert.DoesNotContain("Email = " + player + "@example.com  colour", Commands.Screen());
        Fill(player + "@Example.com", "");
        Assert.DoesNotContain("@Example.com  colour", Commands.Screen());
        Assert.True(Play.Panel<UISupportWidget>().UIElement.isVisible);

        Fill(player + "@example.com", player + " can't find the dragon");
        Assert.False(Play.Panel<UISupportWidget>().UIElement.isVisible);
        Assert.True(Until(() => sent));
        var mail = Assert.Single(Mails(player));
        Assert.Contains("X-RcptTo: feedback@mail.example.com", mail);
        Assert.Contains("Subject: Dragons: support", mail);
        Assert.Matches(player + " can't find the dragon<br>Device Name: .*<br>From: " + player + "@example.com", mail.Replace("\n", ""));
    }

    [Fact]
    public void AScreenshotCaptureIsAttachedToTheMail()
    {
        var app = Play.Start();
        var sent = false;
        app.model.Data.Mail.OnSendDone += () => sent = true;
        app.model.Data.Mail.Set("_isScreenshotCapture", true);
        var player = "player" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Play.Click("TopMain/Support");
        Fill(player + "@example.com", player + " sends a screenshot");
        Assert.True(Until(() => sent));
        Assert.Matches("name=[0-9]+\\.png", Assert.Single(Mails(player)));
    }

    [Fact]
    public void AMailTheServerRefusesIsReportedAsAnError()
    {
        var app = Play.Start();
        Exception error = null;
        app.model.Data.Mail.OnSendError += e => error = e;
        app.model.Data.Mail.SMTP_Password = "wrong";
        var player = "player" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Play.Click("TopMain/Support");
        Fill(player + "@example.com", "Hello");
        Assert.True(Until(() => error != null));
        // the server was reached and, the login refused, took no mail from a client it had not authenticated
        Assert.EndsWith("The server response was: 5.7.0 Authentication required", Assert.IsType<SmtpException>(error).Message);
        Assert.Empty(Mails(player));
    }
}
