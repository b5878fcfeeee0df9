using UnityEngine;

// One item row of the item database (type 1 weapon, 2 armor, 3 helmet, 4 pants, 5 shield,
// 6 shoes, 7 gloves). A default ITEM means "not found".
[System.Serializable]
public struct ITEM {
	public int id;
	public string name;
	public int type;
	public int subtype;
	public int data1;
	public int data2;
	public int data3;
	public int data4;
	public int data5;
	public int data6;
	public int price;
	public Texture itemTexture;
}

// One row of the monster database; id is 1000 + index.
[System.Serializable]
public struct MonsterProperty {
	public int id;
	public string name;
	public int level;
	public int atk;
	public int p_def;
	public int m_def;
	public int hp;
	public int drop_money;
	public int up_money;
	public Texture texture1;
	public Texture texture2;
}

// One level row of the character database.
[System.Serializable]
public struct CharacterProperty {
	public int level;
	public int p_atk;
	public int strMoney;
	public int speed;
	public int dexMoney;
	public int m_atk;
	public int intMoney;
	public int hp;
	public int hpMoney;
}

// One row of the food database.
[System.Serializable]
public struct FoodProperty {
	public int id;
	public string name;
	public int createType;
	public int dropType;
	public int score;
	public Texture foodTexture;
}

// What the equipped artifacts add to the hero.
[System.Serializable]
public struct ArtifactAbility {
	public int hpRecoveRate;
	public int criticalRate;
	public int meleeAttackRate;
	public int skillAttackRate;
	public int defenceRate;
	public int hpMaxRate;
	public int getGoldRate;
	public int kockbackRate;
	public int manaRecoverRate;
	public int manaMaxRate;
	public int chanceManaRecover;
	public int rateManaRecover;
	public int chanceDropGem;
	public int chanceProtect;
	public int chanceAirSkill;
	public int chanceAddSkill;
	public int numAddSkill;
	public int chanceHPRecover;
	public int rateHPRecover;
	public int chanceManaPotionRecover;
	public int chanceCriticalKnockback;
	public int rateTreasureReward;
	public int chanceExplosion;
}

// Levels of the ten endless-mode artifacts (11-20).
[System.Serializable]
public struct ArtifactLevel {
	public int NecklaceManaLevel;
	public int NecklaceTreasureLevel;
	public int JewelProtectectionLevel;
	public int SpellBookRecluseLevel;
	public int SpellBookDestroyerLevel;
	public int RingHealthLevel;
	public int RingManaLevel;
	public int FeatherGriffonLevel;
	public int CandlestickLuckLevel;
	public int LampMagicLevel;
}

// The totals shown on the ending's result screen.
[System.Serializable]
public struct ResultData {
	public int deathCount;
	public long goldAmount;
	public int maxKill;
	public int killTotal;
	public int saveKingdom;
	public float playTime;
}
