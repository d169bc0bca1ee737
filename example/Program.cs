// Starts the game headless: loads the first scene and runs frames, printing scene loads, what the
// stand-ins did, the save and the text of the active labels.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Headless.Output = Console.WriteLine;
        Scenes.RegisterAll();
        bool newSave = PlayerPrefs.GetInt("INITIALIZE") == 0;
        Console.WriteLine("save folder: " + Application.persistentDataPath);
        Headless.LoadScene("splash");
        Headless.Step(1);
        csData data = csData.Inst;
        int units = 0;
        for (int i = 1; i <= data.MaxChar; i++) units += data.GetInt(csWords.TRUE_ID + i);
        Console.WriteLine((newSave ? "new save seeded: " : "save kept: ") + units + " units, unit "
            + data.GetInt(csWords.LOCATION + 5) + " at place 5, unit " + data.GetInt(csWords.LOCATION + 4) + " at place 4, "
            + data.GetInt(csWords.ITEM_QUANT + 150) + " rabbit feet, MAX_CHAR " + data.MaxChar + ", gold " + data.Gold
            + ", tutorial " + data.GetInt(csWords.TUTORIAL) + ", rate " + PlayerPrefs.GetInt(csWords.RATE));
        for (int second = 1; second <= 3; second++)
        {
            Headless.Run(second == 1 ? 0.5f : 1f);
            Console.WriteLine("-- after " + (second == 1 ? "0.5" : (second - 0.5f).ToString()) + " s, scene " + Headless.LoadedScene + ":");
            foreach (GameObject go in Headless.Objects)
            {
                foreach (UISprite sprite in go.GetComponents<UISprite>())
                    Console.WriteLine("   " + go.name + " fill: " + sprite.fillAmount.ToString("0.00"));
                foreach (UILabel label in go.GetComponents<UILabel>())
                    if (label.text != "") Console.WriteLine("   " + go.name + ": " + label.text);
            }
        }
    }
}
