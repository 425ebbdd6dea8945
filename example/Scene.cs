/*
 * Builds the whole scene in one call and returns its Main. It empties the engine, sets an 800 by
 * 600 screen and makes each live object, which joins the engine's scene as it is made. It then
 * wires the objects' fields to one another and to fixed settings. Dungeon pieces and the question
 * particle are made as prefabs: they are kept out of the scene and carry the names that
 * Session.Map reads back. Each texture is only a name, which the screen report prints, and each
 * style is little more than a font size.
 */
using UnityEngine;

/// <summary>
/// The host's part of the game: creates the objects that the Unity scene holds and fills the
/// fields that its Inspector would. The art is missing: each texture is a blank placeholder.
/// </summary>
public static class Scene
{
    public static Main Build()
    {
        // Reset first, so that a second Build starts from an empty scene, without the objects or
        // GUI draws of the previous one.
        Engine.Reset();
        Screen.width = 800;
        Screen.height = 600;

        // Each new GameObject is already in the engine's scene, so these components get Start,
        // Update and OnGUI from the first frame on.
        Main main = new GameObject("Main").AddComponent<Main>();
        GuiManager gui = new GameObject("GUI").AddComponent<GuiManager>();
        DungeonManager dungeon = new GameObject("Dungeon").AddComponent<DungeonManager>();
        Cam cam = new GameObject("Camera").AddComponent<Cam>();
        FadeFilter fade = new GameObject("Fade").AddComponent<FadeFilter>();
        EndManager end = new GameObject("End").AddComponent<EndManager>();
        TitlePrefab title = new GameObject("Title").AddComponent<TitlePrefab>();
        title.light = title.gameObject.AddComponent<Light>();
        EndPrefab endPrefab = new GameObject("EndPrefab").AddComponent<EndPrefab>();

        GameObject hero = new GameObject("Player");
        Player player = hero.AddComponent<Player>();
        PlayerContainer container = hero.AddComponent<PlayerContainer>();
        // With drag 10 and the 0.02 second step, the engine multiplies the body's velocity by 1 -
        // 10 × 0.02 = 0.8 each frame. The player's box keeps size 1 and is not a trigger, and it
        // is the box that the physics step tests against trigger boxes.
        hero.AddComponent<Rigidbody>().drag = 10;
        hero.AddComponent<BoxCollider>();
        hero.AddComponent<Animation>();
        Light lamp = hero.AddComponent<Light>();

        main.screenBaseWidth = 800;
        main.screenBaseHeight = 600;
        main.DM = dungeon;
        main.gui = gui;
        main.cam = cam;
        main.fadeFilter = fade;
        main.titlePrefab = title;
        main.endPrefab = endPrefab;
        main.titleLight = title.light;
        main.playerContainer = hero.transform;
        main.player = player;
        main.playerLight = lamp;
        main.LampChargeMax = 6;
        main.LampChargeInitial = 4;
        main.LampDrain = 0.05f;
        main.FloorNumberStyle = Style(20);
        main.QuestionStyle = Style(20);
        main.AnswerStyle = Style(18);
        main.DialogStyle = Style(18);
        main.TitleStyle = Style(60);
        // A prefab is out of the scene, so it gets no frames and is counted nowhere until a clone
        // of it is made.
        GameObject particle = Engine.Prefab(new GameObject("particle"));
        particle.AddComponent<QuestionParticle>();
        particle.AddComponent<ParticleSystem>();
        main.QuestionParticle = particle.transform;

        gui.main = main;
        gui.PlayerCutin = Art("cutin");
        gui.PlayerCutin2 = Art("cutin2");
        gui.DialogBackTexture = Art("dialog");
        gui.LampMeterTexture = Art("lampMeter");
        gui.LampMeterBackTexture = Art("lampMeterBack");
        gui.crosshairTexture = Art("crosshair");
        gui.CutinSpeed = 2;
        gui.EndRectStyle = Style(40);
        gui.EndRectStyle.padding.top = 10;
        gui.EndLeftStyle = Style(24);
        gui.EndRightStyle = Style(24);
        gui.EndButtonStyle = Style(24);

        // An 11 by 11 floor of 2-unit tiles. Session.Map divides a position by TileSize to find
        // its cell, so x = 6 falls in column 3.
        dungeon.DungeonFloorWidth = 11;
        dungeon.DungeonFloorHeight = 11;
        dungeon.TileSize = 2;
        dungeon.player = container;
        // Session.Map knows pieces only by these names, with the clone suffix stripped, so
        // renaming one here means renaming it in that list too.
        dungeon.Tiles = new Transform[] { Prefab("floor", "Obstacle"), Prefab("wall", "Obstacle") };
        dungeon.Props = new Transform[] {
            Trigger(Prefab("exit", "Finish")), Prefab("books", "Obstacle"), Prefab("vase", "Obstacle"),
            Pole("vertical pole"), Pole("horizontal pole")
        };

        cam.Player = hero.transform;
        cam.PositionFromPlayer = new Vector3(0, 10, -6);
        cam.CAM_TITLE_POSITION = new Vector3(0, 1, 5);
        cam.CAM_END_POSITION = new Vector3(0, 0, -10);

        fade.fadeTexture = Art("fade");

        // EndManager moves its pieces along local z and wraps them by world y, so each piece is
        // turned to run its local z up the world y axis.
        end.main = main;
        end.endWallPrefab = Prefab("end wall", "Untagged");
        end.endWallPrefab.rotation = Quaternion.Euler(-90, 0, 0);
        end.endLadderPrefab = Prefab("end ladder", "Untagged");
        end.endLadderPrefab.rotation = Quaternion.Euler(-90, 0, 0);
        end.endWallPrefabCount = 3;
        end.endLadderPrefabCount = 4;
        end.endWallHeight = 10;
        end.endLadderHeight = 5;
        end.endWallSpeed = 1;
        end.endLadderSpeed = 2;
        end.endWallUpOffset = 10;
        end.endLadderUpOffset = 5;

        player.MoveSpeed = 40;
        player.PlayerLight = lamp;
        player.playerContainer = container;
        player.fadeFiler = fade;
        player.main = main;
        container.main = main;
        return main;
    }

    static GUIStyle Style(int fontSize)
    {
        return new GUIStyle { fontSize = fontSize };
    }

    /// <summary>
    /// A blank texture carrying only a name; GUI.DrawTexture records that name, and the screen
    /// report prints it for each image.
    /// </summary>
    static Texture Art(string name)
    {
        return new Texture { name = name };
    }

    /// <summary>
    /// Makes a detached template with the given tag; Instantiate gives each clone the same tag and
    /// the name plus "(Clone)".
    /// </summary>
    static Transform Prefab(string name, string tag)
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        prefab.tag = tag;
        return prefab.transform;
    }

    static Transform Trigger(Transform prefab)
    {
        BoxCollider box = prefab.gameObject.AddComponent<BoxCollider>();
        // Size 2 equals the tile size. Against the player's size-1 box, the two overlap once their
        // centres are less than 1.5 apart on every axis.
        box.size = new Vector3(2, 2, 2);
        box.isTrigger = true;
        return prefab;
    }

    static Transform Pole(string name)
    {
        Transform pole = Trigger(Prefab(name, "Prop"));
        pole.gameObject.AddComponent<Question>();
        pole.gameObject.AddComponent<Renderer>();
        return pole;
    }
}
