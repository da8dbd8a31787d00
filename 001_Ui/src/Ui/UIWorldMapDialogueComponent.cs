/*
 * Plays a sequence of dialogue lines with a speaker portrait, name and text, moving on one line
 * per tap and firing OnDialogueEnd after the last. ConfigureExtendedDialogue loads each distinct
 * portrait texture once, keyed by sprite name, then keeps the widgets hidden until the end of the
 * frame before showing the first line. Each advance moves the index and redraws; once past the
 * end, the textures are unloaded, the object deactivates and the callback runs. The texture
 * dictionary is created in Awake, so Awake must have run before configuring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
	public class UIWorldMapDialogueComponent : MonoBehaviour
	{
		[Header("Dialogue Reference:")]

		[SerializeField]
		private UITexture ownerTexture;

		[SerializeField]
		private UISprite backgroundSprite;

		[SerializeField]
		private UILabel nameLabel;

		[SerializeField]
		private UILabel textLabel;

		[SerializeField]
		private GameObject spritePositionRight;

		[SerializeField]
		private GameObject spritePositionLeft;

		[SerializeField]
		private GameObject textPositionRight;

		[SerializeField]
		private GameObject textPositionLeft;

		private int currentSpeech;
		private WorldMapManager.DialogLineStruct[] localLines;

		public Action OnDialogueEnd;

		Dictionary<String, Texture> bustTextures;

		void Awake()
		{
			bustTextures = new Dictionary<string, Texture>();
		}

		public void ConfigureExtendedDialogue(WorldMapManager.DialogLineStruct[] speechs)
		{
			localLines = speechs;
			currentSpeech = 0;

			// Lines that share a sprite name share one texture; for example, speakers A, B, A need
			// only two loads.
			for (int i = 0; i < localLines.Length; i++)
			{
				if (!bustTextures.ContainsKey(localLines[i].ownerSpriteName))
				{
					bustTextures.Add(localLines[i].ownerSpriteName, Resources.Load<Texture>("HUD/Dialogue/" + localLines[i].ownerSpriteName));
				}
			}

			StartCoroutine(CoroutineWaitAnchorsAndConfigureLine());			
		}

		IEnumerator CoroutineWaitAnchorsAndConfigureLine()
		{
			textLabel.enabled = false;
			nameLabel.enabled = false;
			ownerTexture.enabled = false;
			backgroundSprite.enabled = false;

			yield return new WaitForEndOfFrame();

			textLabel.enabled = true;
			nameLabel.enabled = true;
			ownerTexture.enabled = true;
			backgroundSprite.enabled = true;

			UpdateExtendedDialogueConfigureLine();
		}

		private void UpdateExtendedDialogueConfigureLine()
		{
			if (currentSpeech < localLines.Length)
			{
				ownerTexture.mainTexture = bustTextures[localLines[currentSpeech].ownerSpriteName];

				// Side 0 puts the portrait at the left marker and the text and name at the right
				// marker's x; any other side value mirrors this. Only x moves: y is kept and z
				// comes from this component.
				if(localLines[currentSpeech].side == 0)
				{
					if(spritePositionLeft != null && textPositionRight != null)
					{
						ownerTexture.gameObject.transform.position = spritePositionLeft.transform.position;
						textLabel.gameObject.transform.position = new Vector3(textPositionRight.gameObject.transform.position.x, textLabel.transform.position.y, this.transform.position.z);
						nameLabel.gameObject.transform.position = new Vector3(textPositionRight.gameObject.transform.position.x, nameLabel.transform.position.y, this.transform.position.z);
					}
					else
					{
						Debug.LogError("[UIHudExtendedDialogueComponent] extendedDialogueSpritePositionLeft and/or extendedDialogueTextPositionRight is null!", this);
					}
				}
				else
				{
					if(spritePositionRight != null && textPositionLeft != null)
					{
						ownerTexture.gameObject.transform.position = spritePositionRight.transform.position;
						textLabel.gameObject.transform.position = new Vector3(textPositionLeft.gameObject.transform.position.x, textLabel.transform.position.y, this.transform.position.z);
						nameLabel.gameObject.transform.position = new Vector3(textPositionLeft.gameObject.transform.position.x, nameLabel.transform.position.y, this.transform.position.z);
					}
					else
					{
						Debug.LogError("[UIHudExtendedDialogueComponent] extendedDialogueSpritePositionRight and/or extendedDialogueTextPositionLeft is null!", this);
					}
				}

				textLabel.text = localLines[currentSpeech].text;
				nameLabel.text = localLines[currentSpeech].ownerName;
			}
			else
			{
				UnloadBustTextures();

				gameObject.SetActive(false);

				if(OnDialogueEnd != null)
				{
					OnDialogueEnd();
				}
			}
		}

		private void UnloadBustTextures()
		{
			// Each name is unloaded and removed once, because the ContainsKey check skips later
			// lines with the same name.
			for (int i = 0; i < localLines.Length; i++)
			{
				if (bustTextures.ContainsKey(localLines[i].ownerSpriteName))
				{
					Resources.UnloadAsset(bustTextures[localLines[i].ownerSpriteName]);
					bustTextures.Remove(localLines[i].ownerSpriteName);
				}
			}
		}

		public void AdvanceExtendedDialog()
		{
			currentSpeech++;

			UpdateExtendedDialogueConfigureLine();
		}

		public void OnTap()
		{
			AdvanceExtendedDialog();
		}

		public bool IsDone()
		{
			// True before any configuration and after the last line; with three lines, it becomes
			// true once currentSpeech reaches 3.
			if (localLines == null || currentSpeech >= localLines.Length)
			{
				return true;
			}

			return false;
		}
	}
}
