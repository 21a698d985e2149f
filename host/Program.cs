// The start: loads "Main", then reads commands from standard input. A button's handler name presses
// that button and runs a frame; `wait S` runs S seconds of frames. After each line it prints the
// scene, its active texts and images, and each active object with a body or a material.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Scenes.Register();
SceneManager.LoadScene("Main");
Engine.Frame();
Show();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var button = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(line.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null);
    if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        Engine.Run(seconds);
    else if (button != null)
    {
        button.Send(line.Trim());
        Engine.Frame();
    }
    else
        Console.WriteLine("Type a button's handler, such as clickPlay, clickShop or ClickHideOnOff, or `wait S` to run S seconds.");
    Show();
}

static void Show()
{
    Console.WriteLine($"[{SceneManager.activeSceneName}]");
    foreach (var text in Object.FindObjectsOfType<Text>()) Console.WriteLine($"  {text.name}: {text.text}");
    foreach (var image in Object.FindObjectsOfType<Image>()) Console.WriteLine($"  {image.name}: [{image.sprite?.name}]");
    foreach (var g in Object.FindObjectsOfType<Component>().Where(c => c is Rigidbody2D || c is Renderer r && r.sharedMaterial).Select(c => c.gameObject).Distinct())
        Console.WriteLine($"  {g.name} x={g.transform.position.x:0.00} scale={g.transform.localScale.x:0.00} {g.GetComponent<Renderer>()?.sharedMaterial?.name}".TrimEnd());
}
