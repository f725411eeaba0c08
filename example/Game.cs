// Unity's part for this project, which no scene of it holds: builds a level's scene from a text file (the objects,
// their components and the values the editor would set), runs frames on commands and draws the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Load points SceneManager.loader at Build, so the first scene and any scene the game later
    /// opens are built from a level file. Run then steps frames on commands, and Screen reads the
    /// scene back as text. Build resets width, height, gems and panels for each scene.
    /// </summary>
    public static class Game
    {
        // A cell is as wide as a pushed stone moves (10 steps of 0.096).
        public const float Cell = 0.96f;
        // The product's identifier, which Android gives as the package name.
        public const string Identifier = "com.soman.platformer";
        /// <summary>
        /// Cells whose glyph is listed here are placed in a second pass, after all others. Their
        /// objects therefore come later in Engine.objects, which is the order Live calls messages
        /// in and the order in which Screen draws over earlier objects.
        /// </summary>
        const string Movers = "Pekb1234O<>o)fm";

        /// <summary>
        /// Directory of the first level file; later scenes are looked up by name in it.
        /// </summary>
        static string folder;
        /// <summary>
        /// Map size in cells, and the count of 'G' cells placed, which is handed to the player at
        /// the end of Build.
        /// </summary>
        static int width, height, gems;
        /// <summary>
        /// Glyph per object name, read by Screen. Objects sharing a name share a glyph, the last
        /// Make that gives one wins, and entries are kept from scene to scene.
        /// </summary>
        static readonly Dictionary<string, char> glyphs = new Dictionary<string, char>();
        /// <summary>
        /// The seven canvas panels, in the order named in SceneObjects; Screen lists the active
        /// ones in that order.
        /// </summary>
        static GameObject[] panels = new GameObject[0];
        static Text mintxt, timetxt;
        static GameObject rate;
        /// <summary>
        /// Made by SceneObjects before the map is placed, since Walker adds each walker to its
        /// Emnemy list.
        /// </summary>
        static ManagerMoveEmnemy manager;
        static SoundManager sound;

        public static void Load(string path)
        {
            folder = Path.GetDirectoryName(path);
            Application.identifier = Identifier;
            // Clears what Screen reports from an earlier run, so the first show lists only this
            // run's sounds and URLs.
            Application.openedURLs.Clear();
            AudioSource.played.Clear();
            Time.timeScale = 1f;
            // Must be set before Engine.Open, which calls the loader with the scene name.
            SceneManager.loader = Build;
            // The scene is named after the file without its extension: example/levels/1.txt opens
            // scene 1, and Build looks for 1.txt back in the same folder.
            Engine.Open(Path.GetFileNameWithoutExtension(path));
        }

        // A scene is the level file of that name beside the first; others (Menu) are not part of this project.
        static void Build(string name)
        {
            string file = Path.Combine(folder, name + ".txt");
            // Reset first, so a scene with no level file is left empty: Screen then draws no rows,
            // though the scene name still changes.
            width = height = gems = 0;
            panels = new GameObject[0];
            if (!File.Exists(file)) return;
            string[] lines = File.ReadAllLines(file);
            // The first line holds the level number; every later line is a map row, top row first.
            string[] map = lines.Skip(1).ToArray();
            height = map.Length;
            // Rows shorter than the longest are not padded; their missing cells stay '.' on the
            // screen.
            width = map.Max(l => l.Length);
            Soman soman = Make("Soman").AddComponent<Soman>();
            soman.Somanlv = int.Parse(lines[0]);
            // The level spans from -width*Cell/2 to +width*Cell/2: a 10-cell map gives xtrai -4.8
            // and xphai 4.8.
            soman.xtrai = -width * Cell / 2;
            soman.xphai = width * Cell / 2;
            SceneObjects();
            ControlPlayer player = null;
            // The first pass places glyphs not in Movers, the second pass those in it.
            foreach (bool moving in new[] { false, true })
                for (int row = 0; row < height; row++)
                    for (int col = 0; col < map[row].Length; col++)
                        if (Movers.Contains(map[row][col]) == moving)
                            player = Place(map[row][col], new Vector3((col - (width - 1) / 2f) * Cell, (height - 1 - row) * Cell, 0)) ?? player;
            // With no 'P' cell the gem count goes to no one.
            if (player != null) player.Sobaothanh = gems;
        }

        static void SceneObjects()
        {
            GameObject camera = Make("Main Camera", "MainCamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraShake>();
            GameObject canvas = Make("Canvas");
            // The indices are used below for ManagerWPO's fields and for rate (6), so a new panel
            // must keep these positions in step.
            panels = new[] { "PanelWingame", "PanelGameOver", "PanelPause", "PanelControl", "PanelTimerandBom", "ButtonPause", "RatePanel" }
                .Select(n => Make(n, parent: canvas.transform)).ToArray();
            ManagerWPO wpo = Make("ManagerWPO").AddComponent<ManagerWPO>();
            wpo.PanelWingame = panels[0];
            wpo.PanelGameOver = panels[1];
            wpo.PanelPause = panels[2];
            wpo.PanelControl = panels[3];
            wpo.PanelTimerandBom = panels[4];
            wpo.ButtonPause = panels[5];
            // Both texts are children of PanelTimerandBom, so Screen prints the mines and timer
            // line only while that panel is active.
            wpo.mintxt = mintxt = Make("mintxt", parent: panels[4].transform).AddComponent<Text>();
            wpo.timetxt = timetxt = Make("timetxt", parent: panels[4].transform).AddComponent<Text>();
            wpo.Texttimer = timetxt.gameObject;
            rate = panels[6];
            rate.AddComponent<RatePannelScript>();
            // The rating panel starts hidden; Player hands it to ControlPlayer.Rate.
            rate.SetActive(false);

            GameObject sounds = Make("SoundManager");
            // The music source sits at SoundManager/Music/mfxbackgroud, and Screen reads its
            // volume as the music level.
            Make("mfxbackgroud", parent: Make("Music", parent: sounds.transform).transform).AddComponent<AudioSource>();
            Transform effects = Make("Effects", parent: sounds.transform).transform;
            // Makes each named effect source under SoundManager/Effects.
            Func<string, AudioSource> effect = n => Make(n, parent: effects).AddComponent<AudioSource>();
            sound = sounds.AddComponent<SoundManager>();
            sound.button = effect("button");
            sound.Jumb = effect("Jumb");
            sound.Anda = effect("Anda");
            sound.Phagach = effect("Phagach");
            sound.Gameover = effect("Gameover");
            sound.GameClear = effect("GameClear");
            // Both sliders sit under PanelPause.
            sound.SFX = Make("SFX", parent: panels[2].transform).AddComponent<Slider>();
            sound.FFX = Make("FFX", parent: panels[2].transform).AddComponent<Slider>();

            // Must exist before Place runs, since Walker adds to its list.
            manager = Make("ManagerMoveEmnemy").AddComponent<ManagerMoveEmnemy>();
            Make("Moman").AddComponent<Moman>();
        }

        // One cell of the map; returns the player when it is one.
        static ControlPlayer Place(char c, Vector3 p)
        {
            // Characters with no case, such as '.' or a space, place nothing.
            switch (c)
            {
                case '#': Tile("Ground", c, "nen", "Nen", p); break;
                case '_': Tile("Floor", c, "duoi", "Nen", p); break;
                case 'x': Tile("Gachxi", c, "gachxi", "Nen", p); break;
                case 'r': Tile("Gachroivo", c, "gachroivo", "Nen", p); break;
                case 's': Tile("Gachsat", c, "gachsat", "Nen", p); break;
                case 'g': Tile("GroundBlock", c, "nen", "Ground", p); break;
                case '^': Tile("Spikes", c, "chong", "Default", p); break;
                // Counted for each gem cell; the total goes to the player after both passes.
                case 'G': Tile("Gem", c, "daquy", "Daquy", p); gems++; break;
                case 'D': Tile("Door", c, "doorwin", "Default", p, true).AddComponent<Animator>(); break;
                // A half-cell trigger, unlike the cell-sized tiles.
                case 'm': Box(Make("MinePickup", "min", x: p.x, y: p.y, glyph: c), 0.5f, 0.5f, true); break;
                case 'u': Tile("Portal", c, "xuyen", "Default", p, true); break;
                case 'K': Tile("KillZone", c, "Untagged", "Default", p, true).AddComponent<Destroy>().PrefabEmnemyDestroy = Effect("Poof", ','); break;
                case 'X': Tile("DestroyZone", c, "destroy", "Default", p, true).AddComponent<DestroyEveryone>(); break;
                case 'j': Spring(p); break;
                case 'h': Reveal(p); break;
                case '+': Make("GridMarker", x: p.x, y: p.y, glyph: c).AddComponent<EditorGrid>(); break;
                // Only the player returns here; every other case falls through to null.
                case 'P': return Player(p);
                case 'e': Walker(p); break;
                case 'k': Thrower(p); break;
                case 'b': Dropper(p); break;
                // The digit becomes the bat number: '3' - '0' gives 3.
                case '1': case '2': case '3': case '4': Bat(c - '0', p); break;
                // All three are drawn as 'O'; only the sliding direction differs.
                case 'O': case '<': case '>': Stone(p, c); break;
                case 'o': case ')': RollingStone(p, c); break;
                case 'f': FallingRock(p); break;
            }
            return null;
        }

        static GameObject Make(string name, string tag = "Untagged", string layer = "Default", Transform parent = null, float x = 0, float y = 0, char glyph = ' ')
        {
            var o = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
            // is null compares the reference only, not through Unity's overloaded ==.
            if (!(parent is null)) o.transform.parent = parent;
            // Set after parenting, so x and y are offsets from the parent.
            o.transform.localPosition = new Vector3(x, y, 0);
            // A space means no glyph, so Screen never draws the object.
            if (glyph != ' ') glyphs[name] = glyph;
            return o;
        }

        /// <summary>
        /// A child transform at an offset from o, marking a spot that scripts read; it is named
        /// point unless a name is given.
        /// </summary>
        static Transform Point(GameObject o, float x, float y, string name = "point") => Make(name, parent: o.transform, x: x, y: y).transform;

        static GameObject Box(GameObject o, float w, float h, bool trigger)
        {
            BoxCollider2D box = o.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
            return o;
        }

        /// <summary>
        /// A cell-sized box collider, solid unless trigger is set.
        /// </summary>
        static GameObject Tile(string name, char c, string tag, string layer, Vector3 p, bool trigger = false) =>
            Box(Make(name, tag, layer, x: p.x, y: p.y, glyph: c), Cell, Cell, trigger);

        static Rigidbody2D Body(GameObject o, bool kinematic, float gravity)
        {
            Rigidbody2D rb = o.AddComponent<Rigidbody2D>();
            rb.isKinematic = kinematic;
            rb.gravityScale = gravity;
            return rb;
        }

        static CircleCollider2D Circle(GameObject o, float radius)
        {
            CircleCollider2D circle = o.AddComponent<CircleCollider2D>();
            circle.radius = radius;
            return circle;
        }

        // A prefab: out of the scene until Instantiate copies it.
        static GameObject Effect(string name, char glyph) => Engine.Prefab(Make(name, glyph: glyph));

        static ControlPlayer Player(Vector3 p)
        {
            GameObject o = Make("Player", "player", "player", x: p.x, y: p.y, glyph: 'P');
            // A dynamic body with gravity scale 5.
            Body(o, false, 5);
            Circle(o, 0.4f);
            // A flat edge across the bottom of the 0.4 circle, from x -0.2 to 0.2.
            o.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.2f, -0.4f), new Vector2(0.2f, -0.4f) };
            // A 0.8 trigger box around the body, alongside the solid circle.
            Box(o, 0.8f, 0.8f, true);
            GameObject sprite = Make("Sprite", parent: o.transform);
            sprite.AddComponent<Animator>();
            sprite.AddComponent<SpriteRenderer>();
            // A solid 0.3 by 0.8 box tagged power, just ahead of the body at x 0.45.
            Box(Make("Ram", "power", parent: o.transform, x: 0.45f), 0.3f, 0.8f, false);
            ControlPlayer player = o.AddComponent<ControlPlayer>();
            player.movespeed = 3f;
            player.jumbspeed = 12f;
            player.point = Point(o, 0, -0.6f);        // under the feet: its ray ahead finds the ground stood on
            player.point2 = Point(o, 0.42f, 0, "point2"); // at the front: its short ray finds a wall
            // Set by SceneObjects, which Build runs before any cell is placed.
            player.Rate = rate;
            // Each player gets its own mine prefab.
            player.Mingayno = Mine();
            return player;
        }

        static GameObject Mine()
        {
            // Made in the scene, then taken out as a prefab on return.
            GameObject mine = Make("Mingayno", glyph: '*');
            Body(mine, true, 0);
            Box(mine, 0.3f, 1f, true);
            Minsinhno fuse = mine.AddComponent<Minsinhno>();
            fuse.PrefabBomGachXi = Effect("BomGachXi", '~');
            fuse.PrefabGachroivo = Effect("BomGachroivo", '~');
            // The blast is not a child of the mine, so it is taken out as a prefab by itself,
            // before the mine.
            GameObject blast = Make("No", glyph: '@');
            Body(blast, true, 0);
            Circle(blast, 0.45f).isTrigger = true;
            // The blast shares the fuse's BomGachXi prefab.
            blast.AddComponent<Min>().PrefabBomGachXi = fuse.PrefabBomGachXi;
            fuse.No = Engine.Prefab(blast);
            return Engine.Prefab(mine);
        }

        // The start and end of a patrol's ledge check, and its wall point, ahead of it.
        static GameObject Enemy(string name, string tag, Vector3 p, char glyph, out Transform start, out Transform end)
        {
            GameObject o = Make(name, tag, x: p.x, y: p.y, glyph: glyph);
            // A dynamic body with gravity scale 1.
            Body(o, false, 1);
            Circle(o, 0.4f);
            // start and end both sit 0.45 ahead of the centre; end is 0.6 lower, below the feet.
            start = Point(o, 0.45f, 0, "start");
            end = Point(o, 0.45f, -0.6f, "end");
            return o;
        }

        static void Walker(Vector3 p)
        {
            GameObject o = Enemy("Walker", "emnemy1", p, 'e', out Transform start, out Transform end);
            MoveEmnemy1 walker = o.AddComponent<MoveEmnemy1>();
            walker.speed = 1.5f;
            walker.start = start;
            walker.end = end;
            // point sits at the same spot as start.
            walker.point = Point(o, 0.45f, 0);
            // Only walkers are added to the manager in this builder.
            manager.Emnemy.Add(o);
        }

        static void Thrower(Vector3 p)
        {
            GameObject o = Enemy("Thrower", "emnemyphidao", p, 'k', out Transform start, out Transform end);
            o.AddComponent<Animator>();
            Emnemyphidao thrower = o.AddComponent<Emnemyphidao>();
            thrower.speed = 1.5f;
            thrower.start = start;
            thrower.end = end;
            thrower.point = Point(o, 0.5f, 0);
            // A trigger box with no gravity, tagged bullet, kept as a prefab for the thrower.
            GameObject knife = Make("Knife", "bullet", glyph: '-');
            Body(knife, false, 0);
            Box(knife, 0.4f, 0.2f, true);
            knife.AddComponent<Dabay>();
            thrower.bullet = Engine.Prefab(knife);
        }

        static void Dropper(Vector3 p)
        {
            GameObject o = Enemy("Dropper", "emnemythadoi", p, 'b', out Transform start, out Transform end);
            o.AddComponent<Animator>();
            EmnemyThadoi dropper = o.AddComponent<EmnemyThadoi>();
            dropper.speed = dropper.moveVelocity = 1.5f;
            dropper.start = start;
            dropper.end = end;
            // point sits 0.5 above the dropper's centre.
            dropper.point = Point(o, 0, 0.5f);
            // Bat builds each bat in the scene at the dropper's cell, and Prefab then takes it
            // out, so only copies of it appear later.
            dropper.PrefabDoi1 = Engine.Prefab(Bat(1, p));
            dropper.PrefabDoi2 = Engine.Prefab(Bat(2, p));
        }

        // Bats fly on their own slopes: 1 and 2 up, 3 and 4 down; odd ones to the left.
        static GameObject Bat(int n, Vector3 p)
        {
            // Named Doi1 to Doi4, with the digit as its glyph.
            GameObject o = Make("Doi" + n, "doi", x: p.x, y: p.y, glyph: (char)('0' + n));
            Body(o, true, 0);
            Box(o, 0.4f, 0.4f, true);
            // Odd numbers get -1 and even numbers get 1: bat 3 gets -1, bat 4 gets 1.
            float x = n % 2 == 1 ? -1f : 1f;
            if (n == 1) o.AddComponent<Doi1>().x = x;
            if (n == 2) o.AddComponent<Doi2>().x = x;
            if (n == 3) o.AddComponent<Doi3>().x = x;
            if (n == 4) o.AddComponent<Doi4>().x = x;
            // Each bat gets its own Vuno prefab.
            o.AddComponent<TriggerDoi>().Vuno = Effect("Vuno", '%');
            return o;
        }

        // A stone of layer da: a solid circle filling the cell, and a trigger box to feel what touches it.
        static GameObject StoneBody(string name, string tag, char glyph, Vector3 p)
        {
            GameObject o = Make(name, tag, "da", x: p.x, y: p.y, glyph: glyph);
            Body(o, true, 1);
            // A radius of Cell/2, which is 0.48, makes the circle as wide as the cell.
            Circle(o, Cell / 2);
            return Box(o, Cell, Cell, true);
        }

        // '<' and '>' are stones set sliding left and right.
        static void Stone(Vector3 p, char c)
        {
            // Drawn as 'O' whatever the map character.
            GameObject o = StoneBody("Stone", "datest", 'O', p);
            Datest stone = o.AddComponent<Datest>();
            // Each left and right pair sits at -0.5 and 0.5 on the centre line, except these two
            // ground points, which sit at -0.3 and 0.3 under the stone.
            stone.pointtrai = Point(o, -0.3f, -0.5f, "pointtrai");
            stone.pointphai = Point(o, 0.3f, -0.5f, "pointphai");
            stone.traitriger = Point(o, -0.5f, 0, "traitriger");
            stone.phaitriger = Point(o, 0.5f, 0, "phaitriger");
            stone.playerlerp = Point(o, -0.5f, 0, "playerlerp");
            stone.playerright = Point(o, 0.5f, 0, "playerright");
            stone.daquytrai = Point(o, -0.5f, 0, "daquytrai");
            stone.daquyphai = Point(o, 0.5f, 0, "daquyphai");
            stone.gachtrai = Point(o, -0.5f, 0, "gachtrai");
            stone.gachphai = Point(o, 0.5f, 0, "gachphai");
            stone.Node = Effect("Node", ',');
            // '<' sets the left slide and '>' the right; 'O' sets neither.
            stone.islientucsangtrai = c == '<';
            stone.islientucsangphai = c == '>';
        }

        // ')' is a rolling stone set rolling right (DaLan.Start clears islientuc, the roll to the left).
        static void RollingStone(Vector3 p, char c)
        {
            GameObject o = StoneBody("RollingStone", "dalan", 'o', p);
            DaLan stone = o.AddComponent<DaLan>();
            // point and point2 sit 0.5 to the right and left; point3 and point4 sit 0.5 below at
            // 0.3 and -0.3, and pointdie sits straight below.
            stone.point = Point(o, 0.5f, 0);
            stone.point2 = Point(o, -0.5f, 0, "point2");
            stone.point3 = Point(o, 0.3f, -0.5f, "point3");
            stone.point4 = Point(o, -0.3f, -0.5f, "point4");
            stone.pointdie = Point(o, 0, -0.5f, "pointdie");
            stone.Node = Effect("Node", ',');
            // Only ')' sets the right roll; 'o' leaves it false.
            stone.islientucsangphai = c == ')';
        }

        static void FallingRock(Vector3 p)
        {
            GameObject o = Tile("FallingRock", 'f', "daroi", "Nen", p);
            Body(o, true, 1);
            // At 0.02 s a frame and a time scale of 1, a 1 s delay is 50 frames.
            o.AddComponent<Daroi>().timerdelay = 1f;
        }

        static void Spring(Vector3 p)
        {
            GameObject o = Tile("Spring", 'j', "loxo", "Default", p);
            o.AddComponent<Animator>();
            o.AddComponent<Loxo>();
        }

        static void Reveal(Vector3 p)
        {
            GameObject o = Box(Make("Reveal", x: p.x, y: p.y, glyph: 'h'), 0.5f, 0.5f, true); // only a stone in the cell
            // A solid cell-sized child at the same spot, drawn as 'H' when active.
            Box(Make("Revealed", parent: o.transform, glyph: 'H'), Cell, Cell, false);
            o.AddComponent<hya>();
        }

        // A command: hold KEY.. N, wait N, call CLASS METHOD [ARGUMENT..], show.
        public static string Run(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so extra
            // spaces do no harm.
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (w.Length == 0 ? "" : w[0])
                {
                    case "":
                        return "";
                    case "hold":
                        // The count is the last word and the keys are every word in between: "hold
                        // A Space 10" holds A and Space for 10 frames.
                        int n = int.Parse(w[^1]);
                        // Key names are matched ignoring case. An unknown name throws
                        // ArgumentException, and the command is reported unreadable.
                        KeyCode[] keys = w[1..^1].Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
                        // "hold 10", with no key, falls through to the unreadable reply.
                        if (keys.Length == 0) break;
                        // Pressing before the frames makes GetKeyDown true in the first frame
                        // only, since each Step clears it at the end. Releasing and stepping once
                        // more lets GetKeyUp be seen, so a hold of n runs n + 1 frames.
                        foreach (KeyCode k in keys) Input.Press(k);
                        Frames(n);
                        foreach (KeyCode k in keys) Input.Release(k);
                        Engine.Step();
                        return "";
                    case "wait":
                        Frames(int.Parse(w[1]));
                        return "";
                    case "call":
                        // Words after the method name are its arguments; with none, w[3..] is
                        // empty. Fewer than three words throw IndexOutOfRangeException, which is
                        // caught below.
                        return Call(w[1], w[2], w[3..]);
                    case "show":
                        return Screen();
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
            }
            // Reached by an unknown command word, a hold with no key, or a parse or index error
            // caught above; any other exception leaves Run.
            return "can't read: " + line + "\n";
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Step();
        }

        // As a button, a slider or an event of the scene calls a public method of an active object.
        static string Call(string type, string method, string[] args)
        {
            // Finds the first live component, in object creation order, whose class name matches
            // exactly; inactive objects and disabled behaviours are not found.
            Component target = Engine.Live<Component>().FirstOrDefault(c => c.GetType().Name == type);
            // Overloads are told apart by argument count only, and the first one with that count
            // is used.
            MethodInfo m = target?.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) return "can't read: no active " + type + " with " + method + "\n";
            // A Slider parameter gets a new Slider holding the number. Other parameters are
            // converted from text in the invariant culture, so "0.5" reads the same on any machine
            // locale.
            object[] values = m.GetParameters().Select((p, i) => p.ParameterType == typeof(Slider)
                ? new Slider { value = float.Parse(args[i], CultureInfo.InvariantCulture) }
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // An exception thrown inside the method comes back as text. A bad argument throws
            // while converting, before the call, and is handled by Run's catch.
            try { m.Invoke(target, values); }
            catch (TargetInvocationException e) { return e.InnerException + "\n"; }
            return "";
        }

        public static string Screen()
        {
            var s = new StringBuilder();
            // One row of '.' for each map row, width characters wide.
            char[][] rows = Enumerable.Range(0, height).Select(_ => new string('.', width).ToCharArray()).ToArray();
            // Prefabs are not in Engine.objects, so only active objects in the scene are drawn.
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
            {
                if (!glyphs.TryGetValue(o.name, out char g)) continue;
                // Reverses Build's placement: x -1.92 in a 5-wide map gives -2 + 2 = 0. Rounding
                // draws an object in its nearest cell, and Math.Round sends exact halves to the
                // even number.
                int col = (int)Math.Round(o.transform.position.x / Cell + (width - 1) / 2f);
                int row = (int)Math.Round(height - 1 - o.transform.position.y / Cell);
                // Objects off the map are not drawn; in a shared cell, the object later in
                // Engine.objects wins.
                if (row >= 0 && row < height && col >= 0 && col < width) rows[row][col] = g;
            }
            foreach (char[] r in rows) s.Append(r).Append('\n');
            if (mintxt && mintxt.gameObject.activeInHierarchy) s.Append("mines ").Append(mintxt.text).Append("  timer ").Append(timetxt.text).Append('\n');
            // activeSelf reads each panel's own flag only, not its parents'.
            if (panels.Length > 0) s.Append("panels:").Append(string.Concat(panels.Where(p => p && p.activeSelf).Select(p => " " + p.name))).Append('\n');
            s.Append("sounds:").Append(string.Concat(AudioSource.played.Select(p => " " + p))).Append('\n');
            // Cleared after each show, so each show lists only sounds played since the last one.
            AudioSource.played.Clear();
            // The effects level is read from Jumb alone.
            if (sound && sound.mfxbackgroud) s.Append($"music {sound.mfxbackgroud.volume:0.##}  effects {sound.Jumb.volume:0.##}\n");
            s.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
            s.Append("prefs:").Append(string.Concat(PlayerPrefs.all.Select(p => $" {p.Key}={p.Value.ToString(CultureInfo.InvariantCulture)}"))).Append('\n');
            // Opened URLs are not cleared here, so each show repeats every URL opened since Load.
            foreach (string url in Application.openedURLs) s.Append("opened ").Append(url).Append('\n');
            return s.ToString();
        }
    }
}
