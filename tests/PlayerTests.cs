using UnityEngine;
using Xunit;

// Jobs 10 (gold and shop) and 11 (combat abilities), played in the example's dungeon by player 1.
public class PlayerTests
{
	// Records the camera effect that WrathAbility asks for.
	class CameraProbe : MonoBehaviour
	{
		public float effect;
		void DoEffect(float amount) { effect = amount; }
	}

	// Single player at depth 1, as the title leaves the settings.
	static GameObject Dungeon()
	{
		Play.Reset();
		GameObject gs = new GameObject("GameSettings");
		GameSettings settings = gs.AddComponent<GameSettings>();
		settings.activePlayers[0] = true;
		settings.singlePlayer = true;
		Object.DontDestroyOnLoad(gs);
		Host.StartScene(Scenes.Dungeon);
		Host.RunFrames(1);
		return Director.GetSingleton().playerDudes[0].gameObject;
	}

	// A thing in the world with a collider, a "graphics" mount and a label, as a shop scene holds it.
	static GameObject Thing(string name, Vector3 at)
	{
		GameObject go = Scenes.Child(null, name);
		go.transform.position = at;
		go.AddComponent<SphereCollider>().isTrigger = true;
		Scenes.Child(go.transform, "graphics");
		Scenes.Child(go.transform, "label").AddComponent<TextMesh>();
		return go;
	}

	static void Grab(GameObject player, GameObject thing)
	{
		player.SendMessage("OnTriggerEnter", thing.collider);
		Program.Press("Attack_0");
	}

	static GameObject Enemy(Vector3 at, int health)
	{
		GameObject e = Scenes.Child(null, "enemy");
		e.tag = "EnemyMob";
		e.transform.position = at;
		e.AddComponent<Dude>().team = 2;
		e.AddComponent<Damageable>().maxHealth = health;
		GameObject graphics = Scenes.Child(e.transform, "graphics");
		graphics.AddComponent<Animation>();
		e.AddComponent<SwordzDude>().animated = graphics.transform;
		e.AddComponent<SphereCollider>();
		return e;
	}

	static void Hit(GameObject owner, int team, int damage, GameObject victim)
	{
		GameObject b = new GameObject("swing");
		b.AddComponent<Bullet>().data = new DamageEvent { damage = damage, knockback = 1, team = team, owner = owner };
		b.SendMessage("OnTriggerEnter", victim.collider);
	}

	static GameObject Item(string type, int cost)
	{
		GameObject item = new GameObject(type);
		Item it = item.AddComponent<Item>();
		it.cost = cost;
		it.displayName = type;
		it.itemType = type;
		return Host.MakeAsset(item);
	}

	[Fact]
	public void GoldBuysItemsWeaponsSwapAndPowerupsHeal()
	{
		GameObject player = Dungeon();
		Director director = Director.GetSingleton();
		GameObject gui = new GameObject("GUI_Inventory");
		gui.AddComponent<GUI_Inventory>();
		Transform slots = Scenes.Child(gui.transform, "inventory").transform;
		for (int i = 1; i <= 4; i++) {
			Scenes.Child(Scenes.Child(slots, "slot_" + i).transform, "item").AddComponent<GUITexture>();
		}

		// A token flies to the player and adds a gold piece.
		GameObject token = Thing("token", player.transform.position + new Vector3(3, 0, 0));
		token.AddComponent<TokenPickup>();
		Play.Seconds(0.4f);
		token.SendMessage("OnTriggerEnter", player.collider);
		Play.Seconds(0.1f);
		Assert.InRange(token.transform.position.x - player.transform.position.x, 1f, 2.9f);
		Play.Seconds(0.3f);
		Assert.True(token == null);
		Assert.Equal(1, director.tokens);
		Assert.Equal("1 gold", GameObject.Find("lives").guiText.text);

		// The gold buys a potion into the first slot; the next one is too dear and stays.
		GameObject shop = Thing("shop", player.transform.position);
		shop.AddComponent<ItemPickup>().itemPrefab = Item("potion", 1);
		GameObject dear = Thing("shop2", player.transform.position);
		dear.AddComponent<ItemPickup>().itemPrefab = Item("potion", 1);
		Host.RunFrames(1);
		Assert.Equal("Potion\n1 gold", shop.GetComponentInChildren<TextMesh>().text);
		Grab(player, shop);
		Grab(player, dear);
		Inventory inventory = player.GetComponent<Inventory>();
		Assert.Equal("potion", inventory.slots[0].itemType);
		Assert.Null(inventory.slots[1]);
		Assert.True(shop == null && dear != null);
		Assert.Equal(0, director.tokens);
		Assert.Equal("potion", gui.transform.Find("inventory/slot_1/item").guiTexture.texture.name);
		Assert.Null(gui.transform.Find("inventory/slot_2/item").guiTexture.texture);

		// Pickups with nothing on them show their plain labels, and a grab takes nothing.
		GameObject empty = Thing("empty", player.transform.position), bare = Thing("bare", player.transform.position);
		empty.AddComponent<ItemPickup>();
		bare.AddComponent<MeleeWeaponPickup>();
		Host.RunFrames(1);
		Assert.Equal("Item Pickup", empty.GetComponentInChildren<TextMesh>().text);
		Assert.Equal("Weapon Pickup", bare.GetComponentInChildren<TextMesh>().text);
		Grab(player, empty);
		Grab(player, bare);
		Assert.True(empty != null && bare != null);

		// A greatsword swaps for the longsword, which drops at the pickup; the combo keeps 2 swings.
		SwordzDude swordz = player.GetComponent<SwordzDude>();
		MeleeWeapon old = swordz.mainWeapon;
		player.GetComponent<ComboAbility>().abilityLevel = 2;
		GameObject rack = Thing("rack", new Vector3(0, 0, 2));
		rack.AddComponent<MeleeWeaponPickup>().weaponPrefab = Resources.Load("MeleeWeapons/greatsword") as GameObject;
		Host.RunFrames(1);
		Grab(player, rack);
		Assert.Equal("greatsword", swordz.mainWeapon.weaponName);
		Assert.Equal(2, swordz.mainWeapon.swingPrefabs.Length);
		Assert.Same(swordz.animated.Find("weapon"), swordz.mainWeapon.transform.parent);
		Assert.Null(old.transform.parent);
		Assert.Equal(new Vector3(0, 0, 2), old.transform.position);
		Assert.True(rack == null);
		Assert.Null(Object.FindObjectOfType(typeof(Bullet))); // the press was a grab, not a swing

		// A powerup stays while the player is at full health, and heals a hurt one.
		Damageable health = player.GetComponent<Damageable>();
		GameObject potion = new GameObject("powerup");
		potion.AddComponent<Powerup>();
		potion.SendMessage("OnTriggerEnter", player.collider);
		Host.RunFrames(1);
		Assert.True(potion != null);
		Hit(null, 2, 15, player);
		potion.SendMessage("OnTriggerEnter", player.collider);
		Host.RunFrames(1);
		Assert.Equal(45, health.Health);
		Assert.True(potion == null);
	}

	[Fact]
	public void DodgeSprintAndWrathFromThePlayersButtonsAndHits()
	{
		GameObject player = Dungeon();
		player.AddComponent<OnShotHitAbility>();
		CameraProbe probe = Camera.main.gameObject.AddComponent<CameraProbe>();
		CompoundMeter bloodlust = GameObject.Find("Bloodlust").GetComponent<CompoundMeter>();
		Damageable health = player.GetComponent<Damageable>();
		Dude dude = player.GetComponent<Dude>();
		SwordzDude swordz = player.GetComponent<SwordzDude>();
		GameObject a = Enemy(new Vector3(0, 0.5f, 2), 30), b = Enemy(new Vector3(-1.5f, 0.5f, 9), 30);
		Host.RunFrames(1);

		// Dodge on the press: the dude slows and is pushed forward, shoving what its body touches.
		Vector3 start = player.transform.position;
		Input.SetButton("Dodge_0", true);
		Play.Seconds(0.2f);
		Assert.True(swordz.status.dodging);
		Assert.Equal(2, dude.moveSpeed);
		Assert.Equal(1 / 0.3f, swordz.animated.animation["bjorn_dodge"].speed, 3);
		Assert.True(player.transform.position.z - start.z > 1);
		player.SendMessage("OnTriggerEnter", b.collider);
		Assert.Equal(8, b.GetComponent<Dude>().velocity.magnitude, 3);
		// Then it recovers its speed.
		Play.Seconds(0.3f);
		Assert.True(swordz.status.dodgingRecovery);
		Assert.InRange(dude.moveSpeed, 2.1f, 3.9f);

		// Kept held after the recovery, the button sprints: 6 units a second instead of 4; then ends.
		Play.Seconds(0.4f);
		Assert.True(swordz.status.running);
		float x = player.transform.position.x;
		Input.SetAxis("Horizontal_0", 1);
		Play.Seconds(0.5f);
		Assert.InRange(player.transform.position.x - x, 2.8f, 3.1f);
		Input.SetButton("Dodge_0", false);
		Host.RunFrames(1);
		Assert.False(swordz.status.running);
		Assert.Equal(4, dude.moveSpeed);
		// A dude without a swordsman's parts has its sprint switched off all the same.
		SprintAbility plain = new GameObject("plain").AddComponent<Dude>().gameObject.AddComponent<SprintAbility>();
		Host.RunFrames(1);
		plain.enabled = false;

		// Hurt by an enemy (-10), then a kill: its damage, the kill and the extra wrath fill the meter.
		Hit(a, 2, 10, player);
		Hit(player, 1, 30, a);
		Host.RunFrames(1);
		Assert.Equal(40, health.Health);
		Assert.Equal(100, bloodlust.maxValue);
		Assert.Equal(50, bloodlust.currentValues[0]);
		Assert.False(a.activeSelf);

		// The next kill fills it: everyone is healed, the camera shakes and the meter starts over.
		Hit(player, 1, 30, b);
		Host.RunFrames(1);
		Assert.Equal(50, health.Health);
		Assert.Equal(0.05f, probe.effect);
		Assert.Equal(10, bloodlust.currentValues[0]);
	}

	// Attack pressed next to the enemy; the host delivers the swing's contact, as physics would.
	static int Swing(GameObject enemy)
	{
		Damageable health = enemy.GetComponent<Damageable>();
		int before = health.Health;
		Program.Press("Attack_0");
		(Object.FindObjectOfType(typeof(Bullet)) as Bullet).SendMessage("OnTriggerEnter", enemy.collider);
		Play.Seconds(0.3f);
		return before - health.Health;
	}

	[Fact]
	public void AttackSwingsTheWeaponsComboAndKillsOpenTheGates()
	{
		GameObject player = Dungeon();
		SwordzDude swordz = player.GetComponent<SwordzDude>();
		GameObject gate = new GameObject("gate");
		gate.AddComponent<Gate>();
		gate.AddComponent<Animation>();
		gate.AddComponent<AudioSource>();
		GameObject a = Enemy(new Vector3(0, 0.5f, 1), 25);
		Host.RunFrames(1);

		// The longsword's combo: 5, 5, 10, then over at 5, which kills the room's last enemy.
		Assert.Equal(new[] { 5, 5, 10, 5 }, new[] { Swing(a), Swing(a), Swing(a), Swing(a) });
		Assert.False(swordz.status.attacking);
		Play.Seconds(0.6f);
		Assert.True(gate.animation.IsPlaying("gate_open"));

		// ComboAbility level 1 keeps only the first swing.
		player.GetComponent<ComboAbility>().abilityLevel = 1;
		swordz.EquipWeaponPrefab(Resources.Load("MeleeWeapons/longsword") as GameObject);
		GameObject b = Enemy(new Vector3(0, 0.5f, 1), 100);
		Host.RunFrames(1);
		Assert.Equal(new[] { 5, 5, 5 }, new[] { Swing(b), Swing(b), Swing(b) });

		// Attack pressed during a dodge swings when the dodge ends; no error is logged.
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		Program.Press("Dodge_0");
		Program.Press("Attack_0");
		Assert.Null(Object.FindObjectOfType(typeof(Bullet)));
		Play.Seconds(0.3f);
		System.Console.SetOut(console);
		Assert.NotNull(Object.FindObjectOfType(typeof(Bullet)));
		Assert.DoesNotContain("[Error]", log.ToString());

		// A dude destroyed during its swing leaves no swing behind once the swing time has passed.
		Object.Destroy(player);
		Play.Seconds(0.3f);
		Assert.Null(Object.FindObjectOfType(typeof(Bullet)));
	}

	[Fact]
	public void HitsSpareTheirOwnTeamAndTheInvincible()
	{
		GameObject player = Dungeon();
		Damageable health = player.GetComponent<Damageable>();
		GameObject a = Enemy(Vector3.zero, 10), b = Enemy(Vector3.one, 10);
		Host.RunFrames(1);
		Hit(b, 2, 5, a);
		Assert.Equal(10, a.GetComponent<Damageable>().Health);

		// As the Director makes a respawned player invincible for a second.
		player.SendMessage("doInvincible", 1f);
		Hit(a, 2, 5, player);
		Assert.Equal(50, health.Health);
		Play.Seconds(1);
		Hit(a, 2, 5, player);
		Assert.Equal(45, health.Health);
	}
}
