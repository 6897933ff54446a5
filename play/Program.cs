// The start: `dotnet run --project play [scene]` builds the game's scene, then reads standard input
// line by line, a frame a character, and prints what the screen shows after each line.
using System;
using UnityEngine;

GameManager game = Scene.Build(args.Length > 0 ? args[0] : null);
Engine.Frame("");
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    Scene.Play(line);
    Show();
}

void Show()
{
    AudioSource music = AudioManager.Instance.source1;
    WordSupport support = game.currentWordSupport;
    Console.WriteLine("menu: " + (game.menuAnim.GetBool("Active") ? "shown" : "hidden"));
    Console.WriteLine("background: " + game.backgroundMan.Background1.sprite.name);
    Console.WriteLine("music: " + (music.isPlaying ? music.clip.name : "none"));
    Console.WriteLine("support: " + (support != null && support.GetComponent<Animator>().GetBool("Active") ? "shown" : "hidden"));
    foreach (TypableWord tw in game.typingMan.currentWords)
    {
        // The letters that the mask uncovers, in brackets.
        float width = tw.filledText.rectTransform.sizeDelta.x;
        int n = width > 0 ? (int)Math.Round(tw.filledText.text.Length * tw.maskTrans.sizeDelta.x / width) : 0;
        Console.WriteLine("  [" + tw.word.Substring(0, n) + "]" + tw.word.Substring(n));
    }
    Console.WriteLine();
}
