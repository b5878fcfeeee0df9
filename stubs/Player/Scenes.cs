// The placeholder scenes: each creates the objects that carry the game's scripts, the prefabs the
// scripts pool, the TextAssets and the fields that must share one object. Every other null public
// or [SerializeField] object field gets a blank placeholder named after the field.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Scenes
    {
        public static void Register()
        {
            // Each scene is built by one of these methods when Engine loads it by name, where
            // Unity reads a saved scene file listed in the build settings.
            Engine.RegisterScene("BootScene", BuildBoot);
            Engine.RegisterScene("MenuScene", BuildMenu);
            Engine.RegisterScene("MainScene", BuildMain);
        }

        // ---- helpers ----

        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) { go.transform.parent = parent; go.transform.localScale = Vector3.one; }
            go.SetActive(active);
            return go;
        }

        static GameObject At(GameObject go, float x, float y, float size = 0)
        {
            go.transform.localPosition = new Vector3(x, y, 0);
            if (size > 0) go.transform.localScale = new Vector3(size, size, 1);
            return go;
        }

        static T Label<T>(string name, Transform parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

        /// <summary>A prefab: a GameObject that is not in the scene, copied by Instantiate.</summary>
        static GameObject Prefab(string name, string tag = "Untagged", float turn = 0, params Type[] components)
        {
            GameObject go = Engine.NewPrefab(name);
            go.tag = tag;
            go.transform.localEulerAngles = new Vector3(0, 0, turn);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        static GameObject UIRoot()
        {
            GameObject root = Obj("UI Root");
            root.transform.localScale = new Vector3(1f / 360f, 1f / 360f, 1f / 360f);
            return root;
        }

        static void Camera(bool touch)
        {
            GameObject cam = Obj("Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioSource>();
            if (touch) cam.AddComponent<TouchListener>();
        }

        static TextAsset Data(string name) { return (TextAsset)Resources.Load("Database/" + name, typeof(TextAsset)); }

        /// <summary>Blank placeholders for the null object fields a scene would fill.</summary>
        static void Placeholders(params Component[] scripts)
        {
            foreach (Component script in scripts)
                foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Unity fills these fields from the saved scene. Here, any public or
                    // [SerializeField] field still null after the builder's own wiring gets a
                    // blank: a GameObject field gets an inactive child named after the field, a
                    // component field an active child holding that type, and a Font field a new
                    // Font. Fields of other types stay null. Since fields already set are skipped,
                    // Placeholders must run after the wiring it should not replace.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(script) is Object o && o) continue;
                    if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.transform, false));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, Obj(f.Name, script.transform).AddComponent(f.FieldType));
                    else if (f.FieldType == typeof(Font)) f.SetValue(script, new Font { name = f.Name });
                }
        }

        // ---- BootScene ----

        static void BuildBoot()
        {
            Camera(false);
            Obj("BootManager").AddComponent<BootManager>();
            Obj("SocialManager").AddComponent<SocialManager>();
        }

        // ---- MenuScene ----

        static void BuildMenu()
        {
            Camera(false);
            Transform root = UIRoot().transform;

            var menu = Obj("MainMenuManager", root).AddComponent<MainMenuManager>();
            menu.isAdmob = true;
            var option = Obj("OptionManager", root).AddComponent<OptionManager>();
            var maps = Obj("MapManager").AddComponent<MapManager>();
            maps.Map1 = menu.objMap1 = Map("Map1", 0);
            maps.Map2 = menu.objMap2 = Map("Map2", 4);

            GameObject title = Obj("Title", root);
            menu.labelTitle = title.AddComponent<UILabel>();
            Label<UILabel>("highscoreLabel", root);
            Label<UILabel>("ArtifactsNum", root);

            GameObject mainMenu = menu.objMenu = Obj("Menu", root);
            Label<UILabel>("NewGame", mainMenu.transform);
            menu.objContinue = Obj("Continue", mainMenu.transform);
            menu.objContinue.AddComponent<UILabel>();
            Label<UILabel>("Credit", mainMenu.transform);
            menu.objCloudIcon = Obj("Cloud", mainMenu.transform);

            menu.objOptionPanel = menu.objOptionWindow = option.objOptionPanel = Obj("OptionPanel", root, false);

            menu.objArtifactPanel = Obj("ArtifactPanel", root, false);
            for (int i = 1; i <= 20; i++)
                Obj("Label", Obj("Texture", Obj(i.ToString(), menu.objArtifactPanel.transform).transform).transform).AddComponent<UILabel>();

            menu.gridArtifact = Obj("ArtifactGrid", root);
            menu.gridArtifact.AddComponent<UIGrid>();
            menu.prefabArtifact = Prefab("Artifact", "Untagged", 0, typeof(UITexture), typeof(ArtifactTooltip));
            PrefabChild(menu.prefabArtifact, "Label").AddComponent<UILabel>();

            var version = Obj("VersionInfo", root).AddComponent<VersionInfo>();
            Obj("tnkhandler").AddComponent<TnkManager>();

            Placeholders(menu, option, version);
            // Placeholders made these labels on active children, so they are hidden only after it
            // runs.
            foreach (UILabel label in new[] { menu.labelErrorLock, menu.labelErrorCheat, menu.labelMessage }) label.gameObject.SetActive(false);
        }

        static GameObject Map(string name, float x)
        {
            GameObject map = Obj(name);
            map.transform.localPosition = new Vector3(x, 0, 10);
            map.transform.localScale = new Vector3(4, 2.25f, 1);
            map.transform.localEulerAngles = new Vector3(0, 0, 180);
            map.AddComponent<Renderer>();
            Obj("SecretSpot", map.transform, false);
            return map;
        }

        // ---- MainScene ----

        static void BuildMain()
        {
            Camera(true);
            Transform root = UIRoot().transform;

            var gm = Obj("GameManager", root).AddComponent<GameManager>();
            gm.isAdmob = true;
            gm.monDB = Data("MonsterDB");
            gm.itemDB = Data("ItemDB");
            gm.characterDB = Data("CharacterDB");
            gm.foodDB = Data("FoodDB");
            gm.stagePool = Obj("StagePool", root);
            gm.objectPool = Obj("ObjectPool", root);

            // HUD
            GameObject hud = gm.objMainUI = Obj("MainUI", root);
            gm.coinLabel = Label<UILabel>("GoldLabel", hud.transform);
            At(gm.coinLabel.gameObject, -500, 300);
            gm.labelScore = Label<UILabel>("Score", hud.transform);
            gm.objGameover = Obj("GameOver", hud.transform, false);
            gm.objGameover.AddComponent<GameOverManager>();
            gm.objBreaktime = Obj("BreakTime", hud.transform, false);
            GameObject speedPanel = Obj("SpeedPanel", hud.transform);
            foreach (string speed in new[] { "1xButton", "2xButton", "3xButton" }) Obj(speed, speedPanel.transform);
            Obj("Texture", speedPanel.transform.Find("3xButton"));
            GameObject hpButton = At(Obj("HPPotionButton", hud.transform), 400, -300);
            GameObject mpButton = At(Obj("ManaPotionButton", hud.transform), 500, -300);
            At(Obj("WSkillButton", hud.transform), 300, -300);
            At(Obj("SkillButton", hud.transform), 200, -300);
            GameObject gem = At(Obj("Gem", hud.transform), -300, 300);
            GameObject key = At(Obj("Key", hud.transform), -200, 300);
            GameObject artifacts = At(Obj("Artifact", hud.transform), -500, 240);
            foreach (string slot in new[] { "1", "2", "3" }) Obj(slot, artifacts.transform).AddComponent<ArtifactTooltip>();
            Label<UILabel>("Label", artifacts.transform);
            GameObject weather = Obj("WeatherPanel", root);
            Obj("Rainfall", weather.transform, false);
            Obj("Snowfall", weather.transform, false);
            gm.objGoButton = Obj("GoButton", hud.transform);
            gm.objRemoveAds = Obj("RemoveAdsButton", hud.transform);
            GameObject shopButton = Obj("ShopButton", hud.transform);
            shopButton.AddComponent<Animation>();
            gm.labelShop = Label<UILabel>("Label", shopButton.transform);
            gm.killLabel = Label<UILabel>("KillLabel", hud.transform);
            gm.killLabel.gameObject.SetActive(false);
            gm.hitLabel = Label<UILabel>("HitLabel", hud.transform);
            gm.hitLabel.gameObject.SetActive(false);
            gm.objDistance = Obj("Distance", hud.transform, false);
            gm.objDistance.AddComponent<UILabel>();

            // World
            var land = Obj("LandManager", root).AddComponent<LandManager>();
            land.Land1 = At(Obj("Land1", root), 0, -220);
            land.Land2 = At(Obj("Land2", root), 1295, -220);
            land.Land1.AddComponent<UISprite>();
            land.Land2.AddComponent<UISprite>();
            var maps = Obj("MapManager").AddComponent<MapManager>();
            maps.Map1 = Map("Map1", 0);
            maps.Map2 = Map("Map2", 4);
            GameObject sky = Obj("Sky");
            sky.transform.localScale = new Vector3(4, 2.25f, 1);
            sky.AddComponent<Renderer>();
            sky.AddComponent<UVScroll>();

            // Hero
            GameObject hero = At(Obj("Character", root), -130, -155, 128);
            hero.tag = "Character";
            var character = hero.AddComponent<CharacterManager>();
            character.charState = CharacterManager.CharState.READY;
            hero.AddComponent<Collider>();
            hero.AddComponent<Rigidbody>().useGravity = false;
            character.gemLabel = Label<UILabel>("Label", gem.transform);
            character.keyLabel = Label<UILabel>("Label", key.transform);
            character.hpPotionLabel = Label<UILabel>("Label", hpButton.transform);
            character.manaPotionLabel = Label<UILabel>("Label", mpButton.transform);
            character.valueHP = Label<UILabel>("HP", hud.transform);
            character.valueMP = Label<UILabel>("MP", hud.transform);
            character.goStop = Label<UILabel>("Label", gm.objGoButton.transform);
            character.objMiniHpBar = Obj("miniHpUI", hero.transform, false);
            character.miniHpBar = Obj("miniHpBar", character.objMiniHpBar.transform).AddComponent<UISprite>();
            character.objCharacterDialogue = Obj("Dialogue", hud.transform, false);
            Label<UILabel>("text", character.objCharacterDialogue.transform);

            GameObject angel = At(Obj("Angel", root, false), 700, 100, 128);
            angel.AddComponent<AngelManager>();
            angel.AddComponent<Collider>();
            gm.objAngel = angel;
            GameObject princess = At(Obj("Princess", root, false), 130, -155, 128);
            var princessManager = princess.AddComponent<PrincessManager>();
            princessManager.objHeart1 = Obj("Heart", princess.transform, false);
            princessManager.objHeart1.AddComponent<HeartManager>();
            gm.objPrincess = princess;

            // Shop
            GameObject shopRoot = gm.objShop = Obj("Shop", root, false);
            var shop = Obj("ShopManager", root).AddComponent<ShopManager>();
            shop.objShopUI = shopRoot;
            shop.objCharPanel = gm.objCharPanel = Obj("CharPanel", shopRoot.transform);
            shop.objChar2Panel = gm.objChar2Panel = Obj("Char2Panel", shopRoot.transform, false);
            shop.objItemPanel = gm.objItemPanel = Obj("ItemPanel", shopRoot.transform, false);
            shop.objPotionPanel = gm.objPotionPanel = Obj("PotionPanel", shopRoot.transform, false);
            shop.objMonsterPanel = Obj("MonsterPanel", shopRoot.transform, false);
            shop.objMonsterTab = gm.objMonsterTab = Obj("MonsterTab", shopRoot.transform);
            shop.objCharTab = Obj("CharTab", shopRoot.transform);
            shop.objItemTab = Obj("ItemTab", shopRoot.transform);
            shop.objPotionTab = Obj("PotionTab", shopRoot.transform);
            foreach (GameObject panel in new[] { shop.objCharPanel, shop.objChar2Panel })
                foreach (string stat in new[] { "strLabel", "dexLabel", "intLabel", "hpLabel" })
                    Obj(stat, panel.transform).AddComponent<CharacterTooltip>();
            foreach (string box in new[] { "SelectedItem", "UpgradeItem" })
                Obj("Texture", Obj(box, shop.objItemPanel.transform).transform).AddComponent<ItemTooltip>();
            Obj("ItemTabManager", shop.objItemPanel.transform).AddComponent<ItemTabManager>();
            var option = Obj("OptionManager", root).AddComponent<OptionManager>();
            gm.objOptionWindow = option.objOptionPanel = Obj("OptionPanel", root, false);

            // Prefabs the pools copy
            gm.objDamage = Prefab("Damage", "Untagged", 0, typeof(UILabel), typeof(Rigidbody));
            gm.objDeco = Prefab("Deco", "Deco", 180, typeof(DecoManager), typeof(Renderer), typeof(Collider));
            gm.objMonster = Prefab("Monster", "Monster", 0, typeof(MonsterManager), typeof(Renderer), typeof(Collider), typeof(Rigidbody));
            gm.objMonster.GetComponent<Rigidbody>().useGravity = false;
            gm.objMonster.GetComponent<Rigidbody>().drag = 3;
            PrefabChild(PrefabChild(gm.objMonster, "miniHpUI"), "miniHpBar").AddComponent<UISprite>();
            gm.objCoin = Prefab("Coin", "Untagged", 0, typeof(CoinManager), typeof(UISprite), typeof(Rigidbody));
            gm.objGem = Prefab("Gem", "Untagged", 0, typeof(GemManager), typeof(Rigidbody));
            gm.objKey = Prefab("Key", "Untagged", 0, typeof(KeyManager), typeof(Rigidbody));
            gm.objPotion = Prefab("Potion", "Untagged", 0, typeof(PotionManager), typeof(Rigidbody));
            gm.objManaPotion = Prefab("ManaPotion", "Untagged", 0, typeof(ManaPotionManager), typeof(Rigidbody));
            gm.objTreasure = Prefab("Treasure", "Treasure", 180, typeof(TreasureManager), typeof(Renderer), typeof(Collider));
            gm.objBonfire = Prefab("Bonfire", "Untagged", 180, typeof(BonfireManager), typeof(Renderer));
            gm.objFireball = Prefab("Fireball", "Fireball", 180, typeof(FireballManager), typeof(Collider), typeof(Rigidbody));
            gm.objFireball.GetComponent<Rigidbody>().useGravity = false;
            gm.objUsedKey = Prefab("UsedKey", "Untagged", 0, typeof(UsedKeyManager), typeof(Rigidbody));
            gm.objMessage = Prefab("Message", "Untagged", 0, typeof(UIPanel), typeof(Rigidbody));
            PrefabChild(gm.objMessage, "Label").AddComponent<UILabel>();
            PrefabChild(gm.objMessage, "background");
            gm.objFood = Prefab("Food", "Food", 180, typeof(FoodManager), typeof(Renderer), typeof(Collider), typeof(Rigidbody));

            // The ending holds both endings; the bad one shows unless the good one replaces it.
            gm.objEnding = Obj("objEnding", root, false);
            gm.objBadEnding = Obj("objBadEnding", gm.objEnding.transform);
            gm.objBadEnding.AddComponent<UILabel>();
            Label<UILabel>("Label", gm.objBadEnding.transform);
            gm.objRealEnding = Obj("objRealEnding", gm.objEnding.transform, false);
            gm.objRealEnding.AddComponent<UILabel>();
            gm.objArtifact = Obj("objArtifact", root, false);
            gm.objArtifact.AddComponent<ArtifactManager>();
            Obj("SkillManager", root).AddComponent<SkillManager>();
            Obj("EveryplayManager", root).AddComponent<EveryplayManager>();
            Obj("tnkhandler").AddComponent<TnkManager>();
            Obj("NasManager").AddComponent<NasManager>();

            Placeholders(gm, character, shop, option, princessManager);
        }

        static GameObject PrefabChild(GameObject prefab, string name)
        {
            GameObject child = Prefab(name);
            child.transform.parent = prefab.transform;
            return child;
        }
    }
}
