/*
 * Maps pet ids 101 to 105 to the fragment item each pet needs and how many of it. SharedPetManager
 * returns one shared instance.
 */
using System.Collections.Generic;

public class PetAttribute
{
    public int fragmentId;
    public int fragmentNeed;

    public PetAttribute(int fragmentId, int fragmentNeed)
    {
        this.fragmentId = fragmentId;
        this.fragmentNeed = fragmentNeed;
    }

    /// <summary>
    /// The pet's fragment item, with the count the pet needs.
    /// </summary>
    public Item GetChargeCostItem()
    {
        // For pet 101 this gives Dragon fragment, id 4, with count 30.
        return ItemManager.instance.CloneItem(fragmentId, fragmentNeed);
    }
}

public class PetManager
{
    private static PetManager sharedPetManager = new PetManager();

    private Dictionary<int, PetAttribute> pets = new Dictionary<int, PetAttribute>
    {
        { 101, new PetAttribute((int)ItemID.PET_FRAGMENT_0, 30) },
        { 102, new PetAttribute((int)ItemID.PET_FRAGMENT_1, 30) },
        { 103, new PetAttribute((int)ItemID.PET_FRAGMENT_2, 50) },
        { 104, new PetAttribute((int)ItemID.PET_FRAGMENT_3, 50) },
        { 105, new PetAttribute((int)ItemID.PET_FRAGMENT_4, 80) },
    };

    public static PetManager SharedPetManager()
    {
        return sharedPetManager;
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        PetAttribute pet;
        // An unknown pet id leaves pet null, and callers get null back.
        pets.TryGetValue(petId, out pet);
        return pet;
    }
}
