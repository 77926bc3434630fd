// A class for any notification messages you need displayed. Will traverse
// all the game objects in your scene and send them the OnNotification
// message with an instance of itself as its sole parameter.
using System;
using UnityEngine;
using AudioClip = UnityEngine.AudioClip;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using Object = UnityEngine.Object;
using SendMessageOptions = UnityEngine.SendMessageOptions;

/// <summary>
/// Holds what a displayer needs to present one notification: text, tint color, seconds on screen
/// and an optional sound.
/// </summary>
public class NotificationMessage {

	public string text;
	public float duration;
	public Color color;
	public AudioClip clip;
	/// <summary>
	/// Constructors that take no clip end with playSound true. Constructors that take a clip keep
	/// the four-argument rule, playSound = clip != null. NotificationDisplayer plays its own
	/// AudioSource clip when playSound is true and clip is null.
	/// </summary>
	public bool playSound = true;
	
	public NotificationMessage() : this("NotificationMessage", Color.white, 2.0f, null) {
		
		// The chained constructor set playSound to false because clip is null; this body runs
		// afterwards and turns it back on.
		playSound = true;
	}
	
	public NotificationMessage(string text) : this(text, Color.white, 2.0f, null) {
		
		playSound = true;
	}
	
	public NotificationMessage(string text, Color color) : this(text, color, 2.0f, null) {
		
		playSound = true;
	}
	
	public NotificationMessage(string text, float duration) : this(text, Color.white, duration, null) {
		
		playSound = true;
	}
	
	/// <summary>
	/// This constructor has no body, so playSound stays clip != null, and passing a null clip here
	/// gives a silent message.
	/// </summary>
	public NotificationMessage(string text, AudioClip clip) : this(text, Color.white, 2.0f, clip) {}
	
	public NotificationMessage(string text, Color color, float duration) : this(text, color, duration, null) {
		
		playSound = true;
	}
	
	public NotificationMessage(string text, Color color, AudioClip clip) : this(text, color, 2.0f, clip) {}

	public NotificationMessage(string text, float duration, AudioClip clip) : this(text, Color.white, duration, clip) {}
	
	public NotificationMessage(string text, Color color, float duration, AudioClip clip) {
		
		this.text = text;
		this.color = color;
		this.duration = duration;
		// For example, ("Hi", Color.red, 3f, null) yields a silent red message that stays for 3
		// seconds.
		playSound = (clip != null);
		this.clip = clip;
	}

	// Broadcast
	public void Broadcast() {
		Broadcast(this);
	}
	
	/// <summary>
	/// Sends the message to each GameObject that FindObjectsOfType returns, so the cost grows with
	/// the number of objects in the scene. DontRequireReceiver lets objects that have no
	/// OnNotification method pass without error. Returns the same instance so calls can be chained.
	/// </summary>
	public static NotificationMessage Broadcast(NotificationMessage notification) {
		
		Object[] gameObjects = GameObject.FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject go in gameObjects) {
			
			go.SendMessage("OnNotification", notification, SendMessageOptions.DontRequireReceiver);
		}
		
		return notification;
	}
	
	/// <summary>
	/// Each string overload builds a message through the matching constructor, so the same
	/// playSound rules apply, then broadcasts it and returns it.
	/// </summary>
	public static NotificationMessage Broadcast(string text) {
		return Broadcast(new NotificationMessage(text));
	}
	
	public static NotificationMessage Broadcast(string text, float duration) {
		return Broadcast(new NotificationMessage(text, duration));
	}	
	
	public static NotificationMessage Broadcast(string text, Color color) {
		return Broadcast(new NotificationMessage(text, color));
	}
	
	public static NotificationMessage Broadcast(string text, AudioClip clip) {
		return Broadcast(new NotificationMessage(text, clip));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, float duration) {
		return Broadcast(new NotificationMessage(text, color, duration));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, AudioClip clip) {
		return Broadcast(new NotificationMessage(text, color, clip));
	}
	
	public static NotificationMessage Broadcast(string text, float duration, AudioClip clip) {
		return Broadcast(new NotificationMessage(text, duration, clip));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, float duration, AudioClip clip) {
		return Broadcast(new NotificationMessage(text, color, duration, clip));
	}
}
