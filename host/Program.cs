// The start: does Unity's part for this game. It registers the three scenes, loads the menu and runs
// frames, pressing each character read from standard input as a key in the next frame, until the
// highscore scene has run a frame.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program {

  public static int Main() {
    Scenes.Register();
    Application.LoadLevel("MenuScene");
    Engine.Frame();

    // Frames keep the wall clock's pace at a terminal, and run as fast as they can on piped input.
    bool piped = Console.IsInputRedirected;
    Stopwatch clock = Stopwatch.StartNew();
    for (int frame = 1; ; frame++) {
      int c = piped ? Console.In.Read() : Console.KeyAvailable ? Console.ReadKey(true).KeyChar : -1;
      if (c >= 'a' && c <= 'z') Input.Press(KeyCode.A + (c - 'a'));
      else if (c == ',') Input.Press(KeyCode.Comma);
      else if (c == '.') Input.Press(KeyCode.Period);

      bool last = Application.loadedLevelName == "HighscoreScene";
      Engine.Frame();
      if (last) return 0;
      if (!piped) Thread.Sleep(Math.Max(0, (int)(frame * Time.deltaTime * 1000 - clock.ElapsedMilliseconds)));
    }
  }
}
