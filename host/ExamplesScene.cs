// The Examples scene, which no scene of the game holds: the NGUI inventory and PoolManager example scripts
// in src. An item database; an equipment that equips two of its items on start, a button that equips a
// random one (btn_equipRandom) and a slot for each body part showing what it holds (slot_Weapon,
// slot_Body); an audio spawner with its own pool "Audio", whose creation the OnCreated example hears;
// a particle spawner and the particle wait test on the pool "Particles". Each pooled prefab carries the
// OnSpawned example, which logs its spawns and despawns.
using PathologicalGames;
using UnityEngine;

public static class ExamplesScene
{
	public static void Build()
	{
		GameObject root = Scenes.Root("Examples");
		Scenes.On<InvDatabase>(root).items.AddRange(new[]
		{
			new InvBaseItem { id = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10 },
			new InvBaseItem { id = 1, name = "Axe", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 20 },
			new InvBaseItem { id = 2, name = "Armor", slot = InvBaseItem.Slot.Body, minItemLevel = 1, maxItemLevel = 10 },
			new InvBaseItem { id = 3, name = "Robe", slot = InvBaseItem.Slot.Body, minItemLevel = 5, maxItemLevel = 20 },
		});
		InvEquipment equipment = Scenes.Add<InvEquipment>(root, "Equipment");
		Scenes.On<EquipItems>(equipment.gameObject).itemIDs = new[] { 0, 2 };
		Scenes.Add<EquipRandomItem>(root, "btn_equipRandom").equipment = equipment;
		foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Body })
		{
			UIEquipmentSlot view = Scenes.Add<UIEquipmentSlot>(root, "slot_" + slot);
			view.equipment = equipment;
			view.slot = slot;
		}

		Scenes.Wake(Scenes.Root<OnCreatedDelegateExample>("OnCreatedDelegateExample").gameObject);
		ReallySimpleAudioSpawner audio = Scenes.Root<ReallySimpleAudioSpawner>("AudioSpawner");
		PoolManager.Pools.Create("Audio", audio.gameObject);
		audio.prefab = Pooled<AudioSource>("Sound");
		GameObject particles = Scenes.Root("Particles");
		PoolManager.Pools.Create("Particles", particles);
		ParticleSystem prefab = Pooled<ParticleSystem>("Particle");
		ReallySimpleParticleSpawner spawner = Scenes.Add<ReallySimpleParticleSpawner>(particles, "ParticleSpawner");
		spawner.poolName = "Particles";
		spawner.prefab = prefab;
		ParticleWaitTest waitTest = Scenes.Add<ParticleWaitTest>(particles, "ParticleWaitTest");
		waitTest.particlesPoolName = "Particles";
		waitTest.particleSystemPrefab = prefab;
		Scenes.Wake(root, audio.gameObject, particles);
	}

	// A prefab for a pool: an asset carrying T and the OnSpawned example.
	static T Pooled<T>(string name) where T : Component
	{
		return Engine.Asset(() =>
		{
			T prefab = Scenes.Root<T>(name);
			Scenes.On<OnSpawnedExample>(prefab.gameObject);
			Scenes.Wake(prefab.gameObject);
			return prefab.gameObject;
		}).GetComponent<T>();
	}
}
