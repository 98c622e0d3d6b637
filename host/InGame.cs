// The StartLevel scene (the run): the "Manager" object with InGameManager, its controllers, prefabs and UI.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InGame
{
    public static void Build(List<GameObject> roots)
    {
        // The root is created inactive and added to roots, so Scenes.Build activates it only after
        // all the wiring below is done.
        GameObject mgr = Wire.Obj("Manager", null, false);
        roots.Add(mgr);
        InGameManager igm = Wire.Add<InGameManager>(mgr);
        // currentPlayer / kataPlayer / sideKick stay empty: the manager spawns them from the prefabs.
        Wire.Fill(igm, 5, "currentPlayer", "kataPlayer", "sideKick");
        // Fields ending in "Preab" keep that spelling. The pickup prefab for the run is built from
        // the "Coin" template.
        igm.playerPreab = Wire.Prefab<Player>("Player");
        igm.kataPlayerPreab = Wire.Prefab<KataPlayer>("KataPlayer");
        igm.sideKickPreab = Wire.Prefab<SideKick>("SideKick");
        igm.pupsPrefab = Wire.Prefab<PowerUps>("Coin");

        // The stage manager, its spawners and their tileRoot transforms are read straight away, so
        // the Fill call above must already have created these nested fields.
        StageManager sm = igm.stageManager;
        // All three camera offsets share the same value: 10 units back on z.
        sm.offsetNormal = sm.offsetBonus = sm.offsetKata = new Vector3(0f, 0f, -10f);
        // The bonus tile root sits 100 units above the normal course and the kata root 100 units
        // below it.
        sm.bonusTileSpawner.tileRoot.localPosition = new Vector3(0f, 100f, 0f);
        sm.kataTileSpawner.tileRoot.localPosition = new Vector3(0f, -100f, 0f);
        // Tile templates by Tile.TileType: Ground, Region (a pit), Obstacle, PowerUps, Tunnel, Building.
        Tile ground = Wire.Prefab<Tile>("Ground");
        // Index 1 (Region) reuses the ground template, so a pit is built from Ground. Array order
        // must follow Tile.TileType.
        Tile[] tiles = { ground, ground, Wire.Prefab<Obstacle>("Obstacle"), Wire.Prefab<PowerUps>("PowerUp"),
                         Wire.Prefab<Tunnel>("Tunnel"), Wire.Prefab<Building>("Building") };
        // All three spawners get the same array instance, so changing one entry changes it for
        // every spawner.
        foreach (TileSpawnController ts in new[] { sm.normalTileSpawner, sm.bonusTileSpawner, sm.kataTileSpawner })
            ts.tilePrefabs = tiles;

        igm.peopleManager.charPrefab = Wire.Prefab<People>("People");
        // groundLevel copies the kata root's y, which is -100 here.
        igm.peopleManager.groundLevel = sm.kataTileSpawner.tileRoot.localPosition.y;

        PathMoveManager pm = igm.pathMoveManager;
        // Entries 0 to 3 are two-point straight paths toward left, right, down and up. Entry 4 is
        // a curve that loops up, right, down and back to the origin.
        pm.pathMoveDatas = new PathMoveData[5];
        Vector3[] dirs = { Vector3.left, Vector3.right, Vector3.down, Vector3.up, Vector3.zero };
        for (int i = 0; i < 5; i++)
            pm.pathMoveDatas[i] = new PathMoveData
            {
                isCurve = i == 4,
                movePath = i == 4 ? new[] { Vector3.zero, Vector3.up, Vector3.right, Vector3.down, Vector3.zero } : new[] { Vector3.zero, dirs[i] }
            };

        // Rain falls from a box that travels with the camera, ahead of the runner.
        InGamePowerupsController pc = igm.pupsController;
        pc.raindropPrefab = Wire.Prefab<PowerUps>("Raindrop");
        pc.raindropData = new TileData { tileType = Tile.TileType.PowerUps, pathType = PathMoveManager.PathType.DOWN };
        // Each raindrop is a PowerUps tile on the DOWN path, with intVal set to 1.
        pc.raindropData.info.intVal = 1;
        pc.raindropBoxTrans.parent = igm.followPlayerCam.transform;
        pc.raindropBoxTrans.localPosition = new Vector3(8f, 13f, 0f);
        pc.raindropBox.transform.parent = pc.raindropBoxTrans;
        // The box is 12 wide and 1 tall, placed at (8, 13) in camera space.
        pc.raindropBox.size = new Vector2(12f, 1f);

        InGameUIController ui = igm.uiController;
        // Six decor sprites, named decor_0 to decor_5, are spaced 50 apart.
        ui.timeDecors = Wire.Many<UISprite>(ui, 6, i => "decor_" + i);
        ui.decorSpace = 50;
        ui.endGameLableKeys = new[] { "END_GAME_1", "END_GAME_2" };
        ui.go_item.SetActive(false);
        // Buttons are parented under go_item and pausePanel before those objects are hidden, so
        // they show and hide with their panel.
        ui.btnItemEventListener.transform.parent = ui.go_item.transform;
        foreach (UIEventListener l in new[] { ui.btnContinueEventListener, ui.btnExitEventListener, ui.btnConfirmEventListener, ui.btnNoEventListener })
            l.transform.parent = ui.pausePanel.transform;
        ui.pausePanel.SetActive(false);
        ui.lb_countDown.enabled = false;
        ui.lb_gameEnd.enabled = false;
        ui.warningLSprite.alpha = ui.warningRSprite.alpha = 0f;
        // There is one icon per ConsumablesType name. An index that has no enum member is named by
        // its number, for example item_7.
        UISprite[] icons = Wire.Many<UISprite>(ui.itemStateBoard, Enum.GetNames(typeof(ConsumablesType)).Length, i => "item_" + (ConsumablesType)i);
        Wire.Set(ui.itemStateBoard, "itemIcons", icons);
        foreach (TimeLifeBar bar in new[] { ui.hpTimerBar, ui.kataTimerBar })
        {
            // Both bars use fill mode with a frame edge of 10.
            bar.fillMode = true;
            bar.frameEdgeSize = 10;
        }
    }
}
