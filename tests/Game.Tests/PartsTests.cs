/*
 * Covers small runtime parts: a MemoryPool built from the CoinDrop prefab, a UIViewport fitting
 * its camera between two corner objects, the CoinDrop effect's lifetime, and the turning of
 * WheelAnimation and RotorAni. Each test builds its objects directly and advances time with
 * Player.Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	[Fact]
	public void AMemoryPoolHandsOutItsObjectsUntilEmptyAndTakesThemBack()
	{
		MemoryPool pPool = new MemoryPool();
		pPool.Create(Resources.Load("Effect/CoinDrop"), 2);
		GameObject objFirst = pPool.NewItem();
		GameObject objSecond = pPool.NewItem();
		Assert.True(objFirst.activeSelf && objSecond.activeSelf);
		// Both pooled objects are out, so a third request gets null rather than a new object.
		Assert.Null(pPool.NewItem());
		Assert.Equal(new[] { objFirst, objSecond }, pPool.Cast<GameObject>());

		pPool.RemoveItem(objFirst);
		Assert.False(objFirst.activeSelf);
		// A returned object is deactivated and handed out again on the next request.
		Assert.Same(objFirst, pPool.NewItem());

		pPool.ClearItem();
		Assert.Empty(pPool.Cast<GameObject>());
		pPool.Dispose();
		// Unity equality makes a destroyed object compare equal to null, so Dispose is expected to
		// destroy the pooled objects.
		Assert.True(objFirst == null);
		Assert.Null(pPool.NewItem());
	}

	[Fact]
	public void TheViewportFitsItsCameraBetweenTheCornersAndIsOffWhenTheyAre()
	{
		GameObject objSource = new GameObject("Main Camera");
		objSource.AddComponent<Camera>();
		GameObject objTopLeft = new GameObject("TopLeft");
		objTopLeft.transform.position = new Vector3(-1.40625f, 2.5f, 0f);
		GameObject objBottomRight = new GameObject("BottomRight");
		objBottomRight.transform.position = new Vector3(1.40625f, 0f, 0f);
		UIViewport pViewport = new GameObject("Viewport").AddComponent<UIViewport>();
		pViewport.gameObject.AddComponent<Camera>();
		pViewport.topLeft = objTopLeft.transform;
		pViewport.bottomRight = objBottomRight.transform;
		Camera pCamera = pViewport.GetComponent<Camera>();

		Player.Step(0.1f);
		Rect rect = pCamera.rect;
		Assert.Equal(new[] { 0.25f, 0.5f, 0.5f, 0.25f, 0.25f }, new[] { rect.x, rect.y, rect.width, rect.height, pCamera.orthographicSize }.Select(f => (float)System.Math.Round(f, 4)));
		Assert.True(pCamera.enabled);

		objTopLeft.SetActive(false);
		Player.Step(0.1f);
		// Deactivating a corner turns the viewport's camera off.
		Assert.False(pCamera.enabled);
	}

	[Fact]
	public void EffectsHideAfterTheirLifetimeAndWheelsAndRotorsTurn()
	{
		GameObject objEffect = Object.Instantiate(Resources.Load("Effect/CoinDrop")) as GameObject;
		Player.Step(0.9f);
		Assert.True(objEffect.activeSelf);
		Player.Step(0.2f);
		// The effect hides somewhere between 0.9 and 1.1 seconds.
		Assert.False(objEffect.activeSelf);
		objEffect.SetActive(true);
		Player.Step(0.9f);
		// Reactivating restarts its lifetime, so 0.9 seconds later it is still shown.
		Assert.True(objEffect.activeSelf);

		WheelAnimation pWheel = new GameObject("Wheel").AddComponent<WheelAnimation>();
		pWheel.gameObject.AddComponent<Renderer>();
		RotorAni pRotor = new GameObject("Rotor").AddComponent<RotorAni>();
		// 0.045 seconds is expected to turn the wheel 45° about x and the rotor 45° about y.
		Player.Step(0.045f);
		Assert.True(Vector3.Distance(pWheel.transform.rotation * Vector3.forward, Quaternion.Euler(45f, 0f, 0f) * Vector3.forward) < 0.001f);
		Assert.True(Vector3.Distance(pRotor.transform.rotation * Vector3.forward, Quaternion.Euler(0f, 45f, 0f) * Vector3.forward) < 0.001f);
		pWheel.MoveTrack(new Vector2(2f, 0f));
		// The wheel was given a Renderer because MoveTrack writes its material's texture offset.
		Assert.Equal(new Vector2(0.09f, 0f), pWheel.GetComponent<Renderer>().material.mainTextureOffset);
	}
}
