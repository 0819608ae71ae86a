using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The libraries' example scripts in the start's Examples scene.
public class ExamplesTests
{
	// The equipment equips its two items on start, once, and each slot shows its item; the button equips a
	// random item of the database, which its slot then shows.
	[Fact]
	public void EquipmentEquipsItsItemsOnStartAndARandomOneOnClick()
	{
		Commands game = StartTests.Boot("Examples");
		game.Run("wait 0.1");
		var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Body };
		Assert.Equal(new[] { "Sword", "Armor" }, slots.Select(slot => Commands.Text("slot_" + slot)));
		Assert.Null(UnityEngine.Object.FindObjectOfType<EquipItems>());
		InvEquipment equipment = UnityEngine.Object.FindObjectOfType<InvEquipment>();
		InvGameItem[] equipped = slots.Select(equipment.GetItem).ToArray();
		Assert.All(equipped, item => Assert.InRange(item.itemLevel, 1, 10));

		game.Run("click btn_equipRandom");
		game.Run("wait 0.1");

		InvGameItem added = slots.Select(equipment.GetItem).Single(item => !equipped.Contains(item));
		Assert.Equal(added.baseItem.id, added.id);
		Assert.Equal(added.baseItem.name, Commands.Text("slot_" + added.baseItem.slot));
	}

	// The audio spawner plays a sound from its own pool "Audio" every 2 s, the particle spawner and the wait
	// test spawn from "Particles"; each instance goes back to its pool, which reuses it, and the OnSpawned
	// example that it carries logs both: a sound once played (its blank clip at once), a particle once its
	// 5 s are over.
	[Fact]
	public void PoolExamplesSpawnAndDespawnThroughTheirNamedPools()
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		int Count(string what, string prefab, string pool) { return Regex.Matches(log.ToString(), "On" + what + " r?unning for '" + prefab + "\\(Clone\\)' in pool '" + pool + "'").Count; }
		int spawnedBy3, despawnedBy5;
		Console.SetOut(log);
		try
		{
			Commands game = StartTests.Boot("Examples");
			game.Run("wait 2.9");
			spawnedBy3 = Count("Spawned", "Particle", "Particles");
			game.Run("wait 2");
			despawnedBy5 = Count("Despawned", "Particle", "Particles");
			game.Run("wait 3");
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.Equal(new[] { 4, 4 }, new[] { Count("Spawned", "Sound", "Audio"), Count("Despawned", "Sound", "Audio") });
		Assert.Equal(new[] { 4, 0 }, new[] { spawnedBy3, despawnedBy5 });
		Assert.Equal(spawnedBy3, Count("Despawned", "Particle", "Particles"));
		Transform audio = PoolManager.Pools["Audio"].transform;
		Transform sound = Assert.Single(Enumerable.Range(0, audio.childCount).Select(audio.GetChild), child => child.name == "Sound(Clone)");
		Assert.False(sound.gameObject.activeSelf);
		Assert.InRange(sound.GetComponent<AudioSource>().pitch, 0.7f, 1.4f);
	}
}
