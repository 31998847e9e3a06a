/*
 * Scrolls the shared material's texture vertically while playing, which affects every renderer
 * using that material, and restores the offset captured at Start when disabled.
 */
using UnityEngine;

public class ParallaxManager : MonoBehaviour {

	float offset;
	public float Speed = 1;
	float currentSpeed = 1;

	Vector2 savedOffset;

	void Start () {
		savedOffset = GetComponent<Renderer> ().sharedMaterial.GetTextureOffset ("_MainTex");
	}
	
	// Update is called once per frame
	void Update()
	{
		if (GameManager.Instance.CurrentGameState == GameState.Playing) {
			// Wraps time into [0,1): with Speed 1 at 2.3 s the offset is 0.3. Because it follows
			// absolute time, it does not resume from where it stopped.
			float y = Mathf.Repeat (Time.time * Speed, 1);
			Vector2 offset = new Vector2 (savedOffset.x, y);
			GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", offset);
		}
	}

	void OnDisable()
	{
		GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", savedOffset);
	}
}
