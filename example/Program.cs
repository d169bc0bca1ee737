// Starts the game headless: loads the first scene and runs frames, printing scene loads, what the
// stand-ins did and the text of the active labels.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Headless.Output = Console.WriteLine;
        Scenes.RegisterAll();
        Headless.LoadScene("splash");
        for (int second = 1; second <= 3; second++)
        {
            Headless.Run(1f);
            Console.WriteLine("-- after " + second + " s, scene " + Headless.LoadedScene + ":");
            foreach (GameObject go in Headless.Objects)
                foreach (UILabel label in go.GetComponents<UILabel>())
                    if (label.text != "") Console.WriteLine("   " + go.name + ": " + label.text);
            foreach (GameObject go in Headless.Objects)
                foreach (UISprite sprite in go.GetComponents<UISprite>())
                    if (sprite.fillAmount < 1f || sprite.name == "Bar") Console.WriteLine("   " + go.name + " fill: " + sprite.fillAmount.ToString("0.00"));
        }
    }
}
