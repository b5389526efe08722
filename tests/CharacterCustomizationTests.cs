/*
 * xUnit tests that drive the CharacterCustomization singleton against one hand-built asset that
 * the static constructor registers for Resources once. The instance constructor, which xUnit runs
 * before each test, rebuilds the character prefab, seven items and the default look and outfit on
 * that shared asset. It also clears the model list and the item cache, so changes a test makes to
 * Items or to spawned models don't reach the next test. Helpers spawn a character with nothing on,
 * read the eight skin visibility flags as a digit string and read an equipped item's tint.
 */
using System.Collections.Generic;
using System.IO;
using Telvano.CharacterCustomization;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs through the CharacterCustomization asset that the game loads from Resources, with blank
/// placeholder prefabs: a skeleton whose renderer stands at PATH with bones "man:Name", and items
/// whose renderer sits on a child with bones "cloth:Name".
/// </summary>
public class CharacterCustomizationTests : SceneTest
{
    static readonly string[] BoneNames = { "Hips", "Spine", "Head" };
    static readonly CharacterCustomization Asset = ScriptableObject.CreateInstance<CharacterCustomization>();

    static CharacterCustomizationTests()
    {
        // The key registered below is this product name followed by "_CharacterCustomization";
        // change both together.
        Application.productName = "Test";
        Host.RegisterAsset("Test_CharacterCustomization", Asset);
        Asset.CustomSkin0 = new Material { name = "skin0" };
        Asset.CustomSkin1 = new Material { name = "skin1" };
        Asset.CustomSkin2 = new Material { name = "skin2" };
    }

    public CharacterCustomizationTests()
    {
        // Layout: Character > man_vc > man3:polySurface5 with the body renderer; the bones
        // man:Hips, man:Spine and man:Head sit beside the body under man_vc, and man:Hips is the
        // root bone.
        var prefab = new GameObject("Character");
        var rig = new GameObject("man_vc");
        rig.transform.parent = prefab.transform;
        var body = new GameObject("man3:polySurface5");
        body.transform.parent = rig.transform;
        var skeleton = body.AddComponent<SkinnedMeshRenderer>();
        skeleton.sharedMaterial = Asset.CustomSkin0;
        skeleton.bones = Bones(rig, "man:");
        skeleton.rootBone = skeleton.bones[0];
        Asset.CharacterCustomizationPrefab = prefab;

        // Tests reach items by index (2 shirt, 4 hat, 5 helmet, 6 gloves), so keep this order.
        // Trailing numbers are palette indices for variant 0; for example, hair may take 0, 2 or
        // 5, and items without numbers have no colourable variant.
        Asset.Items = new[]
        {
            Item("hair", CustomizationItemType.Hair, false, 0, 2, 5),
            Item("beard", CustomizationItemType.FacialHair, false),
            Item("shirt_short", CustomizationItemType.Shirt, false, 1, 2),
            Item("pants_long", CustomizationItemType.Pants, true, 3),
            Item("hat", CustomizationItemType.Hat, false),
            Item("helmet", CustomizationItemType.Helmet, false),
            Item("gloves", CustomizationItemType.FullBody, false),
        };
        // Gloves get their own lists: hide hands and feet, show the head. The hide-and-show test
        // expects these lists to replace what the FullBody type would hide by default.
        Asset.Items[6].hideBodyParts.AddRange(new[] { CustomizationItemVisibility.Hand, CustomizationItemVisibility.Foot });
        Asset.Items[6].showBodyParts.Add(CustomizationItemVisibility.Head);
        // Clearing the cached catalogue and the spawned models keeps state left on the shared
        // asset by an earlier test out of this one.
        Asset.CustomizationItems = null;
        Asset.Models.Clear();
        Asset.DefaultLooks = new List<AgentStyleAndColor> { new AgentStyleAndColor { hairStyle = "hair", hairColorIndex = 2, skinColor = 1 } };
        // Item IDs with a parallel variant index and colour for each item; -1 keeps the variant's
        // own colour.
        Asset.DefaultOutfits = new List<TextAsset> { new TextAsset("{\"Items\":[\"shirt_short\",\"pants_long\"],\"Variants\":[0,0],\"VariantsColors\":[-1,-1]}") };
    }

    static Transform[] Bones(GameObject parent, string prefix)
    {
        var bones = new Transform[BoneNames.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            // Bones follow BoneNames order, so index 1 is always Spine, named for example
            // "cloth:Spine".
            bones[i] = new GameObject(prefix + BoneNames[i]).transform;
            bones[i].parent = parent.transform;
        }
        return bones;
    }

    /// <summary>
    /// Two variants, "_Color" grey: the first colourable with the given palette indices.
    /// </summary>
    static CustomizationItemData Item(string id, CustomizationItemType type, bool isLong, params int[] colors)
    {
        // The renderer sits on the child "mesh", not on the item root; the extra-material test
        // reaches it with Find("mesh").
        var mesh = new GameObject(id);
        var child = new GameObject("mesh");
        child.transform.parent = mesh.transform;
        var renderer = child.AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMaterial = new Material();
        renderer.bones = Bones(mesh, "cloth:");
        var variant = new Material();
        // Mid grey, so a red channel of 0.5 shows that the variant's own colour came back after a
        // tint.
        variant.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
        var available = new ListWrapper();
        available.myList.AddRange(colors);
        return new CustomizationItemData
        {
            ID = id, Type = type, Mesh = mesh, IsLong = isLong,
            variants = new List<Material> { variant, new Material() },
            variantsColorable = new List<bool> { colors.Length > 0, false },
            variantsAvailableColors = new List<ListWrapper> { available, new ListWrapper() },
            hideBodyParts = new List<CustomizationItemVisibility>(),
            showBodyParts = new List<CustomizationItemVisibility>(),
        };
    }

    static CharacterCustomizationModel SpawnBare()
    {
        // An empty look and outfit, so the tests expect no items and all eight flags at 1.
        CharacterCustomization.Instance.SpawnCharacter(new AgentStyleAndColor(), new CustomizationOutFit());
        return CharacterCustomization.Instance.CurrentModel;
    }

    /// <summary>
    /// Joins the _Use value of each part in the fixed order Head, Chest, UpperArm, LowerArm, Hand,
    /// UpperLeg, LowerLeg, Foot. With the short shirt and long pants on, "10011001" means the
    /// chest, upper arms and both leg parts are hidden.
    /// </summary>
    static string Flags(CharacterCustomizationModel model)
    {
        Material skin = model.CurrentRenderer.material;
        string flags = "";
        foreach (string part in new[] { "Head", "Chest", "UpperArm", "LowerArm", "Hand", "UpperLeg", "LowerLeg", "Foot" })
        {
            flags += skin.GetInt("_Use" + part);
        }
        return flags;
    }

    static Color ItemColor(CharacterCustomizationModel model, CustomizationItemType type)
    {
        return model.EquippedItems.GetItemGameObject(type).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color");
    }

    [Fact]
    public void SpawnCharacter_WithDefaultLookAndOutfit()
    {
        CharacterCustomization.Instance.SpawnCharacter();
        CharacterCustomizationModel model = CharacterCustomization.Instance.CurrentModel;

        Assert.Equal("CustomizationModel_1", model.Instance.name);
        Assert.Equal(Asset.Offset.y, model.Instance.transform.position.y);
        Assert.Equal("skin1", model.CurrentRenderer.material.name);
        // The renderer is expected to hold its own material copy, so tinting the character can't
        // alter the asset.
        Assert.NotSame(Asset.CustomSkin1, model.CurrentRenderer.material);
        Assert.True(model.IsItemEquipped("hair"));
        Assert.Equal(2, model.GetBasicLook().hairColorIndex);
        Assert.True(model.IsItemEquipped("shirt_short", 0));
        Assert.True(model.IsItemEquipped("pants_long"));
        Assert.Equal("10011001", Flags(model));
    }

    [Fact]
    public void EquipAndUnequip_SetTheSkinFlags()
    {
        CharacterCustomizationModel model = SpawnBare();

        model.EquipItem("shirt_short", 0);
        model.EquipItem("pants_long", 0);
        model.EquipItem("helmet", 0);
        // The helmet clears the head flag, and equipping the hat afterwards is expected to set it
        // again.
        Assert.Equal("00011001", Flags(model));
        model.EquipItem("hat", 0);
        Assert.Equal("10011001", Flags(model));
        model.UnequipItem("shirt_short");
        model.UnequipItem("pants_long");
        model.UnequipItem("helmet");

        // The hat is still on, yet every flag is 1, so the hat hides no body part.
        Assert.Equal("11111111", Flags(model));
        Assert.False(model.IsItemEquipped("shirt_short"));
        Assert.True(model.IsItemEquipped("hat", 0));
        Assert.False(model.IsItemEquipped("hat", 1));
    }

    [Fact]
    public void HideAndShowLists_ReplaceTheTypeDefaults()
    {
        CharacterCustomizationModel model = SpawnBare();
        // The head is hidden first so that the gloves' show list visibly turns it back on.
        model.ShowHead(false);

        model.EquipItem("gloves", 0);
        Assert.Equal("11110110", Flags(model));
        model.UnequipItem("gloves");
        Assert.Equal("11111111", Flags(model));
        // Items[5] is the helmet. With Foot as its only shown part, it is expected to hide the
        // head while the foot, hidden on the next line, comes back.
        Asset.Items[5].showBodyParts.Add(CustomizationItemVisibility.Foot);
        model.ShowFoot(false);
        model.EquipItem("helmet", 0);

        Assert.Equal("01111111", Flags(model));
    }

    [Fact]
    public void ItemColour_ByPaletteIndex_TintsTheExtraMaterial_AndMinusOneRestoresTheVariant()
    {
        CharacterCustomizationModel model = SpawnBare();
        // Added to the asset's shirt mesh before equipping, so the equipped copy carries the
        // component and gets tinted as well.
        Asset.Items[2].Mesh.transform.Find("mesh").gameObject.AddComponent<CustomizationExtraMaterial>().ExtraMaterial = new Material();

        model.EquipItem("shirt_short", 0, 2);
        GameObject shirt = model.EquippedItems.GetItemGameObject(CustomizationItemType.Shirt);
        // The expected channels are the ItemsColorValues entry at index 2 and the HairColorValues
        // entry at index 5, compared to four decimals.
        Assert.Equal(20f / 255f, ItemColor(model, CustomizationItemType.Shirt).r, 4);
        Assert.Equal(230f / 255f, shirt.GetComponent<CustomizationExtraMaterial>().ExtraMaterial.GetColor("_Color").b, 4);
        model.EquipItem("hair", 0, 5);
        Assert.Equal(34f / 255f, ItemColor(model, CustomizationItemType.Hair).r, 4);
        model.SetEquippedItemColor(-1, "shirt_short", 0);

        Assert.Equal(0.5f, ItemColor(model, CustomizationItemType.Shirt).r);
        Assert.Equal(-1, model.EquippedItems.GetVariantColor(CustomizationItemType.Shirt));
    }

    [Fact]
    public void AddMesh_BindsTheItemsBonesToTheCharactersSkeleton()
    {
        CharacterCustomizationModel model = SpawnBare();

        model.EquipItem("shirt_short", 0);

        var item = model.EquippedItems.GetItemGameObject(CustomizationItemType.Shirt).GetComponent<SkinnedMeshRenderer>();
        // Equal compares the bone arrays element by element; Same requires the very same Transform
        // objects.
        Assert.Equal(model.CurrentRenderer.bones, item.bones);
        Assert.Same(model.CurrentRenderer.rootBone, item.rootBone);
        Assert.Same(model.CurrentRenderer.transform.parent, item.transform.parent);
        // Equipping must not rename the asset's own bones.
        Assert.Equal("cloth:Spine", Asset.Items[2].Mesh.GetComponentInChildren<SkinnedMeshRenderer>().bones[1].name);
        // A mesh with no SkinnedMeshRenderer is expected to leave the hat unequipped.
        Asset.Items[4].Mesh = new GameObject("hat");
        model.EquipItem("hat", 0);
        Assert.False(model.IsItemEquipped("hat"));
    }

    [Fact]
    public void Look_SavedAndLoadedOnAnotherCharacter()
    {
        string path = Path.GetTempFileName();
        CharacterCustomizationModel first = SpawnBare();
        first.SetBasicLook(new AgentStyleAndColor { hairStyle = "hair", hairColorIndex = 5, facialHairStyle = "beard", facialHairColorIndex = 3, skinColor = 2 });
        CharacterCustomization.Instance.SaveLookJson(path);

        CharacterCustomizationModel second = SpawnBare();
        // The second spawn is current, so the look is expected to load onto it; skin index 2 gives
        // skin2.
        CharacterCustomization.Instance.LoadLookJson(File.ReadAllText(path));
        File.Delete(path);

        AgentStyleAndColor look = second.GetBasicLook();
        Assert.Equal(new object[] { "hair", 5, "beard", 3, 2 }, new object[] { look.hairStyle, look.hairColorIndex, look.facialHairStyle, look.facialHairColorIndex, look.skinColor });
        Assert.Equal("skin2", second.CurrentRenderer.material.name);
    }

    [Fact]
    public void Outfit_SavedAndLoadedOnAnotherCharacter()
    {
        string path = Path.GetTempFileName();
        CharacterCustomizationModel first = SpawnBare();
        // Variant 1 is the shirt's non-colourable material. The pants' palette index 3 must
        // survive the round trip.
        first.EquipItem("shirt_short", 1);
        first.EquipItem("pants_long", 0, 3);
        CharacterCustomization.Instance.SaveOutfitJson(path);

        CharacterCustomizationModel second = SpawnBare();
        CharacterCustomization.Instance.LoadOutfitJson(File.ReadAllText(path));
        File.Delete(path);

        Assert.True(second.IsItemEquipped("shirt_short", 1));
        Assert.Equal(3, second.EquippedItems.GetVariantColor(CustomizationItemType.Pants));
        Assert.Equal(230f / 255f, ItemColor(second, CustomizationItemType.Pants).r, 4);
    }

    [Fact]
    public void SetCurrentAndDestroyCharacter()
    {
        CharacterCustomizationModel first = SpawnBare();
        CharacterCustomizationModel second = SpawnBare();

        CharacterCustomization.Instance.SetCurrent(0);
        // With two models, index 5 is out of range, and the current model is expected to stay the
        // first.
        CharacterCustomization.Instance.SetCurrent(5);
        Assert.Same(first, CharacterCustomization.Instance.CurrentModel);
        CharacterCustomization.Instance.DestroyCharacter();
        // Object's bool conversion is false once destroyed.
        Assert.False(first.Instance);
        Assert.Same(second, CharacterCustomization.Instance.CurrentModel);
        CharacterCustomization.Instance.DestroyCharacter();

        Assert.Null(CharacterCustomization.Instance.CurrentModel);
    }

    [Fact]
    public void ItemCatalogue_DuplicateIDs_BasicItems_VariantColours()
    {
        var catalogue = ScriptableObject.CreateInstance<CharacterCustomization>();
        catalogue.InitializeItemList();
        Assert.Single(catalogue.Items);
        // Each repeated ID gets one more underscore, both in the catalogue keys and in the item's
        // own ID.
        catalogue.Items = new[] { Item("hat", CustomizationItemType.Hat, false), Item("hat", CustomizationItemType.Hat, false), Item("hat", CustomizationItemType.Hat, false) };
        catalogue.InitItems();
        Assert.Equal(new[] { "hat", "hat_", "hat__" }, catalogue.CustomizationItems.Keys);
        Assert.Equal("hat_", catalogue.Items[1].ID);

        // These come from the shared Asset: hair draws on HairColorValues, the shirt on
        // ItemsColorValues.
        CustomizationItemData hair = Asset.Items[0], shirt = Asset.Items[2];
        Assert.True(catalogue.IsBasicItem(hair));
        Assert.False(catalogue.IsBasicItem(shirt));
        Assert.Equal(new[] { Asset.HairColorValues[0], Asset.HairColorValues[2], Asset.HairColorValues[5] }, hair.GetVariantColors(0));
        Assert.Equal(new[] { Asset.ItemsColorValues[1], Asset.ItemsColorValues[2] }, shirt.GetVariantColors(0));
        Assert.Equal(new[] { 1, 2 }, shirt.GetVariantColorsID(0));
        Assert.Null(shirt.GetVariantColors(1));
        Assert.Null(shirt.GetVariantColorsID(1));
        // A third variant makes InitAvailableColors rebuild one list per variant, and the first
        // list is expected to come back empty.
        shirt.variants.Add(new Material());
        shirt.InitAvailableColors();
        Assert.Equal(3, shirt.variantsAvailableColors.Count);
        Assert.Empty(shirt.variantsAvailableColors[0].myList);
    }
}
