using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using Material = UnityEngine.Material;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Object = UnityEngine.Object;
using Screen = UnityEngine.Screen;
using Time = UnityEngine.Time;
using WaitForSeconds = UnityEngine.WaitForSeconds;

/// <summary>
/// Shows one queued notification at a time: fade in, hold, fade out, then an optional pause before
/// the next.
/// </summary>
[RequireComponent(typeof(GUIText))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("GUI/Notification Displayer")]
public class NotificationDisplayer : MonoBehaviour {
	public float waitTime;
	public float fadeTime = 0.1f;
	
	private List<NotificationMessage> messages = new List<NotificationMessage>();
	private NotificationMessage message;
	
	/// <summary>
	/// Monobehaviour method, called on the frame when a script is enabled just before any of the Update methods is called the first time.
	/// </summary>
	void Start() {
		
		guiText.enabled = false;
	}

	/// <summary>
	/// Monobehaviour method, called on every frame.
	/// </summary>
	void Update() {
		
		if (!HaveMessage) {
			
			AquireAndProcessMessage();
		}
	}

	/// <summary>
	/// Invoked when a notification is broadcast.
	/// </summary>
	/// <param name='message'>
	/// The notification message.
	/// </param>
	private void OnNotification(NotificationMessage message) {
		
		// Null notifications are ignored so they never enter the queue.
		if (message != null) {
			
			messages.Add(message);
		}
	}

	/// <summary>
	/// Gets a value indicating whether the displayer have a message.
	/// </summary>
	/// <value>
	/// <c>true</c> if have message; otherwise, <c>false</c>.
	/// </value>
	private bool HaveMessage {
		
		get {
			
			return message != null;
		}
	}
	
	/// <summary>
	/// Aquires and process next message from queue.
	/// </summary>
	private void AquireAndProcessMessage() {
		
		if (messages.Count > 0) {
			
			// First in, first out; the current message stays set until its whole presentation
			// ends, which blocks the next.
			message = messages[0];
			messages.RemoveAt(0);
			StartCoroutine(Presentation());
		}
	}
	
	/// <summary>
	/// Presents a notification message.
	/// </summary>
	/// <returns>
	/// An IEnumerator for Coroutine.
	/// </returns>
	private IEnumerator Presentation() {
		
		if (message.playSound) {
			
			// A message without its own clip falls back to the AudioSource's default clip.
			audio.PlayOneShot(message.clip == null ? audio.clip : message.clip);
		}
		
		guiText.text = message.text;
		guiText.enabled = true;
		
		Color fadeFrom = message.color;
		// Fades between the message colour with alpha zero and the full colour, so only the alpha
		// changes.
		fadeFrom.a = 0.0f;
		Color fadeTo = message.color;
		
		yield return StartCoroutine(
			TweenColor(guiText.material, fadeFrom, fadeTo, fadeTime));
		
		yield return new WaitForSeconds(message.duration);
		
		yield return StartCoroutine(
			TweenColor(guiText.material, fadeTo, fadeFrom, fadeTime));
		
		guiText.enabled = false;
		guiText.text = string.Empty;
		
		// An optional gap between messages; message is cleared only afterwards, so Update waits
		// through it.
		if (waitTime > 0) {
			yield return new WaitForSeconds(waitTime);
		}
		
		message = null;
	}
	
	/// <summary>
	/// Tweens the color from.
	/// </summary>
	/// <returns>
	/// An IEnumerator for Coroutine.
	/// </returns>
	/// <param name='material'>
	/// Material to tween.
	/// </param>
	/// <param name='from'>
	/// From color.
	/// </param>
	/// <param name='to'>
	/// To color.
	/// </param>
	/// <param name='duration'>
	/// Duration of tween.
	/// </param>
	private IEnumerator TweenColor(Material material, Color from, Color to, float duration) {
		
		float time = 0;
		
		while (time < duration) {
			
			time += Time.deltaTime;
			
			// Clamped so that overshoot from the last frame's delta stops exactly on the target
			// colour. With a duration of zero the loop never runs and the colour is left
			// unchanged.
			float progress = Mathf.Clamp01(time / duration);
			
			material.color = Color.Lerp(from, to, progress);
			
			yield return 0;
		}
	}
}
