using System;
using UnityEngine;
using TMPro;
using TMPro.Examples;
using DG.Tweening;
using static Build;

/// <summary>The small scenes: CubeGenerator's grid, Benchmark03's labels, DOTweenModuleSprite's tweens.</summary>
public static class OtherScenes
{
    public static void Cubes()
    {
        var root = Obj("Scene", null, false);
        var prefabs = Obj("Prefabs", null, false);
        var gen = Make<CubeGenerator>(root.transform, "CubeGenerator");
        gen.Width = 4;
        gen.Heigth = 4;
        gen.CubeMeshPrefab = MeshObj<CubeMesh>(prefabs.transform, "CubeMesh");
        root.SetActive(true);
        Engine.Frame();
        Console.WriteLine("CubeGenerator " + gen.Width + "x" + gen.Heigth + ": " + gen.transform.childCount + " tiles");
        for (int i = 0; i < gen.transform.childCount; i++)
        {
            var t = gen.transform.GetChild(i);
            var uv = t.GetComponent<MeshFilter>().sharedMesh.uv;
            float u0 = 1, u1 = 0, v0 = 1, v1 = 0;
            foreach (var p in uv) { u0 = Mathf.Min(u0, p.x); u1 = Mathf.Max(u1, p.x); v0 = Mathf.Min(v0, p.y); v1 = Mathf.Max(v1, p.y); }
            Console.WriteLine(string.Format("  tile at ({0:0.0}, {1:0.0}, {2:0.0}) uv u {3:0.00}-{4:0.00} v {5:0.00}-{6:0.00}",
                t.position.x, t.position.y, t.position.z, u0, u1, v0, v1));
        }
    }

    public static void Benchmark()
    {
        var root = Obj("Scene", null, false);
        var font = new Font("Arial");
        for (int type = 0; type < 2; type++)
        {
            var b = Make<Benchmark03>(root.transform, "Benchmark03_SpawnType" + type);
            b.SpawnType = type;
            b.NumberOfNPC = 3;
            b.TheFont = font;
        }
        root.SetActive(true);
        Engine.Frame();
        Console.WriteLine("Benchmark03 SpawnType 0 and 1, 3 labels each:");
        foreach (var g in Engine.Roots)
        {
            var tmp = g.GetComponent<TextMeshPro>();
            var mesh = g.GetComponent<TextMesh>();
            if (tmp != null) Console.WriteLine("  TextMeshPro '" + tmp.text + "' size " + tmp.fontSize + " colour " + (Color32)tmp.color);
            else if (mesh != null) Console.WriteLine("  TextMesh '" + mesh.text + "' size " + mesh.fontSize + " font " + mesh.font.name + " colour " + (Color32)mesh.color);
        }
    }

    public static void Sprite()
    {
        var root = Obj("Scene", null, false);
        var sr = Make<SpriteRenderer>(root.transform, "Sprite");
        sr.color = Color.white;
        root.SetActive(true);
        var gradient = new Gradient();
        gradient.SetKeys(
            new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 1, 0), 0.5f), new GradientColorKey(new Color(0, 0, 1), 1) },
            new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        Step("DOColor to red", sr, () => sr.DOColor(new Color(1, 0, 0), 1));
        Step("DOFade to 0.2", sr, () => sr.DOFade(0.2f, 1));
        Step("DOGradientColor red-green-blue", sr, () => sr.DOGradientColor(gradient, 1));
        Step("DOBlendableColor to yellow", sr, () => sr.DOBlendableColor(new Color(1, 1, 0), 1));
        Console.WriteLine("  end " + Show(sr.color));
    }

    static void Step(string name, SpriteRenderer sr, Action start)
    {
        Console.WriteLine(name + " over 1 s, from " + Show(sr.color));
        start();
        Engine.Run(0.5f);
        Console.WriteLine("  at 0.5 s " + Show(sr.color));
        Engine.Run(0.55f);
        Console.WriteLine("  at 1.05 s " + Show(sr.color));
    }

    static string Show(Color c) { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", c.r, c.g, c.b, c.a); }
}
