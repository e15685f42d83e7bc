// Writes the placeholder textures, sounds and effects under Content/ as MonoGame .xnb files:
// one blank texture per TextureClass path, one short silent sound per SfxClass path and the
// eleven EffectClass effects (MonoGame OpenGL effect binaries with plain GLSL pixel shaders).
// Run from the repository root: dotnet run --file tools/content/make-content.cs
// (fonts are built by tools/content/fonts.mgcb; see tools/content/README.md).
#:property Nullable=disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

string root = Directory.GetCurrentDirectory();
string content = Path.Combine(root, "Content");

// Least sizes where code cuts a texture into frames, tiles or nine-slice corners; the rules
// below cover skies, parallax layers, tilesets and sheets, and everything else is 32x32.
var sizes = new Dictionary<string, (int W, int H)>
{
    ["Player_Sheet_Male"] = (640, 832), ["Player_Sheet_Male_Arm"] = (640, 832),
    ["Player_Sheet_Male_Arm_Charge"] = (640, 832), ["Player_Sheet_Male_NoArm"] = (640, 832),
    ["Enemy_BadEgg_Sheet"] = (1480, 296), ["Enemy_Eggman_Sheet"] = (640, 192),
    ["Enemy_Bundt_Sheet"] = (640, 128), ["Enemy_EggWarrior_Sheet"] = (560, 112),
    ["Enemy_EggChild_Sheet"] = (224, 32), ["Enemy_EggDad_Sheet"] = (288, 96),
    ["Enemy_EggChefEgg_Sheet"] = (192, 16), ["Enemy_Vulture_Sheet"] = (256, 48),
    ["ShadowEggShot"] = (192, 54), ["ShadowEggFire"] = (96, 48), ["ShadowEggExplode"] = (320, 48),
    ["NPC_DesertDad_Run"] = (384, 64), ["Player_Children_Sheet"] = (24, 24),
    ["Player_Child_Familiar_Wings"] = (288, 48), ["Player_Child_Familiar_Toad"] = (128, 96),
    ["Player_Child_Familiar_Beast"] = (96, 96), ["Object_Chest"] = (288, 32),
    ["Object_Door_DadgeShrine_0"] = (512, 256), ["Object_Door_DadgeShrine_1"] = (512, 256),
    ["Object_Door_DadgeShrine_2"] = (512, 256), ["Object_Door_DadgeShrine_3"] = (512, 256),
    ["Object_Door_DungeonShrine"] = (512, 256), ["Object_Door_Desert"] = (320, 96),
    ["Object_Desert_Gate"] = (320, 96), ["Object_Door_Ruins"] = (320, 96),
    ["Object_Door_LibraryExterior"] = (192, 96), ["Object_TM_BigDoor"] = (468, 144),
    ["Object_TeleportDoor_Tutorial"] = (128, 96), ["Object_BurbsHouseDoor"] = (92, 72),
    ["Object_ShopPedestal"] = (128, 64), ["QuestMarkers"] = (40, 20),
    ["Object_SwitchDoor"] = (192, 64),
    ["InventoryMenu_Gravel"] = (64, 64), ["HUD_Heart_Small"] = (48, 24), ["UI_EyeIcon"] = (64, 32),
    ["Dialogue_Ellipses"] = (208, 12), ["Particle_Smoke_Burst"] = (480, 96),
    ["Particle_Fire_Burst"] = (576, 96), ["Particle_Fire_Burn"] = (256, 64),
    ["Particle_Electric"] = (168, 42), ["Particle_Child_Charge"] = (256, 64),
    ["Particle_Jump"] = (144, 16), ["Particle_Leaf"] = (16, 16),
    ["Border_HeirloomBox"] = (48, 48), ["Border_Round_16x16"] = (48, 48),
    ["textBoxSliceSprite"] = (48, 48), ["Border_Select_0"] = (48, 48), ["Border_Black_0"] = (48, 48),
    ["AbilityDisplay_Top"] = (240, 75), ["MainMenu_Desert_SignPost"] = (48, 48),
};

(int W, int H) SizeOf(string name)
{
    if (sizes.TryGetValue(name, out var s)) return s;
    if (name.EndsWith("_Sky")) return (1, 1);                       // scaled to the screen
    if (name.Contains("Parallax") || name.Contains("Cloud")) return (512, 128);   // tiled sideways
    if (name.StartsWith("Tileset_")) return (320, 160);             // 10x5 tiles of 32
    if (name.Contains("_Sheet") || name.Contains("_sheet")) return (640, 640);
    return (32, 32);
}

string[] PathsOf(string file) =>
    Regex.Matches(File.ReadAllText(Path.Combine(root, "src", file)), "\"((?:Assets)[^\"]+)\"")
        .Select(m => m.Groups[1].Value.Replace("\\\\", "\\")).ToArray();

string OutPath(string assetPath) =>
    Path.Combine(content, assetPath.Split('.')[0].Replace('\\', '/') + ".xnb");

void Save(string assetPath, byte[] xnb)
{
    string path = OutPath(assetPath);
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllBytes(path, xnb);
}

// Textures: a plain fill, its colour taken from the name so neighbours tell apart.
foreach (string path in PathsOf("TextureClass.cs"))
{
    string name = Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
    var (w, h) = SizeOf(name);
    uint hash = (uint)name.Aggregate(17, (a, c) => a * 31 + c);
    byte[] px = { (byte)(96 + hash % 128), (byte)(96 + (hash >> 8) % 128), (byte)(96 + (hash >> 16) % 128), 255 };
    var body = new BinaryWriter(new MemoryStream());
    body.Write(0); body.Write(w); body.Write(h); body.Write(1); body.Write(w * h * 4);   // Color, 1 level
    byte[] data = new byte[w * h * 4];
    for (int i = 0; i < data.Length; i++) data[i] = px[i % 4];
    // Highlight frames are drawn over what they mark: only a 4 px rim, the middle left clear.
    if (name == "Border_Select_0" || name == "Border_SkillTree_Highlight")
        for (int y = 4; y < h - 4; y++)
            for (int x = 4; x < w - 4; x++) Array.Clear(data, (y * w + x) * 4, 4);
    body.Write(data);
    Save(path, Xnb.Wrap("Microsoft.Xna.Framework.Content.Texture2DReader", ((MemoryStream)body.BaseStream).ToArray(), true));
}

// Sounds: 0.05 s of silence, 16-bit mono PCM at 22050 Hz.
foreach (string path in PathsOf("SfxClass.cs"))
{
    var body = new BinaryWriter(new MemoryStream());
    body.Write(18);
    body.Write((short)1); body.Write((short)1); body.Write(22050); body.Write(44100);
    body.Write((short)2); body.Write((short)16); body.Write((short)0);
    body.Write(2204); body.Write(new byte[2204]);
    body.Write(0); body.Write(1102); body.Write(50);                 // loop start, loop length, ms
    Save(path, Xnb.Wrap("Microsoft.Xna.Framework.Content.SoundEffectReader", ((MemoryStream)body.BaseStream).ToArray(), true));
}

// Effects: one technique, one pixel-only pass, exactly the parameters the code sets.
const string Head = "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n";
const string Input = "uniform sampler2D ps_s0;\nvarying vec4 vFrontColor;\nvarying vec4 vTexCoord0;\n";
const string Sample = "vec4 c = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;\n";
string Pass = Head + Input + "void main()\n{\n" + Sample + "gl_FragColor = c;\n}\n";
string Fade(string target) => Head + "uniform vec4 ps_uniforms_vec4[1];\n" + Input + "void main()\n{\n" + Sample +
    "gl_FragColor = vec4(mix(c.rgb, " + target + ", clamp(ps_uniforms_vec4[0].x, 0.0, 1.0)), c.a);\n}\n";
var effects = new Dictionary<string, (string Glsl, List<Mgfx.FloatParam> Params)>
{
    ["fadeToBlack"] = (Fade("vec3(0.0)"), new() { new() { Name = "overlayFactor" } }),
    ["fadeToWhite"] = (Fade("vec3(c.a)"), new() { new() { Name = "overlayFactor" } }),
    ["circle"] = (Pass, new() { new() { Name = "BorderColor", Cols = 4 }, new() { Name = "BorderThickness" },
                                new() { Name = "FillColor", Cols = 4 } }),
    ["triangle"] = (Pass, new() { new() { Name = "points", Cols = 2, Elements = 3 } }),
};
foreach (string path in PathsOf("EffectClass.cs"))
{
    string name = Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
    var (glsl, ps) = effects.TryGetValue(name, out var e) ? e : (Pass, new List<Mgfx.FloatParam>());
    int key = name.Aggregate(7, (a, c) => a * 31 + c);              // MonoGame caches effects by key
    Save(path, Xnb.Wrap("Microsoft.Xna.Framework.Content.EffectReader", Mgfx.Build(key, glsl, ps), false));
}
Console.WriteLine("Content written under " + content);

/// <summary>XNB container (DesktopGL), with the body LZ4-compressed when asked.</summary>
static class Xnb
{
    public static byte[] Wrap(string reader, byte[] asset, bool compress)
    {
        var b = new BinaryWriter(new MemoryStream());
        Write7(b, 1); b.Write(reader + ", MonoGame.Framework"); b.Write(0);   // one type reader
        Write7(b, 0); Write7(b, 1);                                            // no shared resources, object of reader 1
        if (reader.EndsWith(".EffectReader")) b.Write(asset.Length);          // effect bytes are length-prefixed
        b.Write(asset);
        byte[] body = ((MemoryStream)b.BaseStream).ToArray();
        var o = new BinaryWriter(new MemoryStream());
        o.Write(Encoding.ASCII.GetBytes("XNBd")); o.Write((byte)5);
        if (compress)
        {
            byte[] packed = Lz4.Encode(body);
            o.Write((byte)0x40); o.Write(14 + packed.Length); o.Write(body.Length); o.Write(packed);
        }
        else
        {
            o.Write((byte)0); o.Write(10 + body.Length); o.Write(body);
        }
        return ((MemoryStream)o.BaseStream).ToArray();
    }

    static void Write7(BinaryWriter w, int v)
    {
        uint u = (uint)v;
        while (u >= 0x80) { w.Write((byte)(u | 0x80)); u >>= 7; }
        w.Write((byte)u);
    }
}

/// <summary>Greedy LZ4 block encoder (the format MonoGame's XNB reader decodes).</summary>
static class Lz4
{
    public static byte[] Encode(byte[] src)
    {
        var o = new List<byte>();
        var table = new int[1 << 16];
        Array.Fill(table, -1);
        int n = src.Length, anchor = 0, i = 0;
        while (i < n - 12)
        {
            uint seq = BitConverter.ToUInt32(src, i);
            int h = (int)((seq * 2654435761u) >> 16);
            int cand = table[h];
            table[h] = i;
            if (cand >= 0 && i - cand <= 65535 && BitConverter.ToUInt32(src, cand) == seq)
            {
                int len = 4;
                while (i + len < n - 5 && src[cand + len] == src[i + len]) len++;
                Sequence(o, src, anchor, i - anchor, i - cand, len);
                i += len;
                anchor = i;
            }
            else
            {
                i++;
            }
        }
        Sequence(o, src, anchor, n - anchor, 0, 0);
        return o.ToArray();
    }

    static void Sequence(List<byte> o, byte[] src, int start, int lits, int offset, int len)
    {
        int m = len > 0 ? len - 4 : 0;
        o.Add((byte)((Math.Min(lits, 15) << 4) | Math.Min(m, 15)));
        if (lits >= 15) Length(o, lits - 15);
        for (int k = 0; k < lits; k++) o.Add(src[start + k]);
        if (len == 0) return;                                          // the last sequence has no match
        o.Add((byte)offset); o.Add((byte)(offset >> 8));
        if (m >= 15) Length(o, m - 15);
    }

    static void Length(List<byte> o, int rest)
    {
        for (; rest >= 255; rest -= 255) o.Add(255);
        o.Add((byte)rest);
    }
}

/// <summary>
/// MonoGame 3.8.3 effect binary (MGFX version 10, OpenGL profile): one GLSL pixel shader, no vertex
/// shader (SpriteBatch keeps its own), the float parameters in one constant buffer
/// "ps_uniforms_vec4", one technique with one pass.
/// </summary>
static class Mgfx
{
    public class FloatParam { public string Name; public int Rows = 1, Cols = 1; public int Elements = 0; }

    public static byte[] Build(int key, string glsl, List<FloatParam> ps)
    {
        var w = new BinaryWriter(new MemoryStream());
        w.Write(Encoding.ASCII.GetBytes("MGFX")); w.Write((byte)10); w.Write((byte)0); w.Write(key);
        // Constant buffer: each parameter takes a vec4 register per row, an array one per element.
        int cbuffers = ps.Count > 0 ? 1 : 0;
        w.Write(cbuffers);
        if (cbuffers > 0)
        {
            int reg = 0;
            var offsets = new List<int>();
            foreach (var p in ps) { offsets.Add(reg * 16); reg += p.Elements > 0 ? p.Elements : p.Rows; }
            w.Write("ps_uniforms_vec4"); w.Write((short)(reg * 16));
            w.Write(ps.Count);
            for (int i = 0; i < ps.Count; i++) { w.Write(i + 1); w.Write((ushort)offsets[i]); }
        }
        // One pixel shader whose sampler ps_s0 reads parameter 0 (Texture).
        w.Write(1);
        byte[] code = Encoding.ASCII.GetBytes(glsl);
        w.Write(false); w.Write(code.Length); w.Write(code);
        w.Write((byte)1);
        w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write(false); w.Write("ps_s0"); w.Write((byte)0);
        w.Write((byte)cbuffers); if (cbuffers > 0) w.Write((byte)0);
        w.Write((byte)0);                                              // no vertex attributes
        // Parameters: Texture, then the floats.
        w.Write(1 + ps.Count);
        w.Write((byte)3); w.Write((byte)7); w.Write("Texture"); w.Write(""); w.Write(0);
        w.Write((byte)0); w.Write((byte)0); w.Write(0); w.Write(0);
        foreach (var p in ps) WriteFloat(w, p);
        // Technique and pass: no vertex shader (-1), pixel shader 0, no render states.
        w.Write(1); w.Write("SpriteDrawing"); w.Write(0);
        w.Write(1); w.Write("P0"); w.Write(0); w.Write(-1); w.Write(0); w.Write(false); w.Write(false); w.Write(false);
        w.Write(Encoding.ASCII.GetBytes("MGFX"));
        return ((MemoryStream)w.BaseStream).ToArray();
    }

    static void WriteFloat(BinaryWriter w, FloatParam p)
    {
        byte cls = (byte)(p.Rows > 1 ? 2 : (p.Cols > 1 ? 1 : 0));
        w.Write(cls); w.Write((byte)3); w.Write(p.Name); w.Write(""); w.Write(0); w.Write((byte)p.Rows); w.Write((byte)p.Cols);
        if (p.Elements > 0)
        {
            w.Write(p.Elements);
            for (int e = 0; e < p.Elements; e++)
            {
                w.Write(cls); w.Write((byte)3); w.Write(""); w.Write(""); w.Write(0); w.Write((byte)p.Rows); w.Write((byte)p.Cols);
                w.Write(0); w.Write(0);
                for (int k = 0; k < p.Rows * p.Cols; k++) w.Write(0f);
            }
            w.Write(0);
        }
        else
        {
            w.Write(0); w.Write(0);
            for (int k = 0; k < p.Rows * p.Cols; k++) w.Write(0f);
        }
    }
}
