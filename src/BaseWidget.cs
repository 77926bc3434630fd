/*
 * Base class for the GUI widgets. It holds the widget's rectangle, an enabled flag and a free Tag
 * object, and raises PositionChanged whenever the rectangle or one of its four coordinates is set.
 * UpdateGUI and Update are empty hooks for subclasses to override; GarlavexWindow calls them on
 * its enabled children, UpdateGUI from the GUI pass and Update once per frame. Setting enabled
 * raises no event.
 */
using System;
using UnityEngine;

public abstract class BaseWidget : IGarlavexWidget
{
        public object Tag;
        protected Rect prcPosition;
        public bool allowEvents = true;
        protected bool prcEnabled = true;
        
        private PropertyChangeEvent<Rect> positionChanged;
        public event PropertyChangeEvent<Rect> PositionChanged
        {
	        add{ this.positionChanged = (PropertyChangeEvent<Rect>)Delegate.Combine(this.positionChanged, value); }
	        remove{ this.positionChanged = (PropertyChangeEvent<Rect>)Delegate.Remove(this.positionChanged, value); }
        }

        public virtual void UpdateGUI()
        {
        }

        public virtual void Update()
        {
        }

        public Rect position
        {
	        get{ return this.prcPosition; }
	        // The event fires before the field is stored, so a handler that reads position still
	        // sees the old rectangle and gets the new one as the argument.
	        set{ this.SendEvent(value); this.prcPosition = value; }
        }
        
        public bool enabled
        {
	        get{ return this.prcEnabled; }
	        set{ this.prcEnabled = value; }
        }
        
        public float x
        {
	        get{ return this.prcPosition.x; }
	        // Builds the full new rectangle for the event and only then changes x: setting x to 10
	        // on (0, 0, 100, 50) reports (10, 0, 100, 50) while position still reads (0, 0, 100,
	        // 50).
	        set{ Rect newPosition = new Rect(value, this.prcPosition.y, this.prcPosition.width, this.prcPosition.height); this.SendEvent(newPosition); this.prcPosition.x = value; }
        }
        
        public float y
        {
	        get{ return this.prcPosition.y; }
	        set{ Rect newPosition = new Rect(this.prcPosition.x, value, this.prcPosition.width, this.prcPosition.height); this.SendEvent(newPosition); this.prcPosition.y = value; }
        }
        
        public float width
        {
	        get{ return this.prcPosition.width; }
	        set{ Rect newPosition = new Rect(this.prcPosition.x, this.prcPosition.y, value, this.prcPosition.height); this.SendEvent(newPosition); this.prcPosition.width = value; }
        }
        
        public float height
        {
	        get{ return this.prcPosition.height; }
	        set{ Rect newPosition = new Rect(this.prcPosition.x, this.prcPosition.y, this.prcPosition.width, value); this.SendEvent(newPosition); this.prcPosition.height = value; }
        }

        private void SendEvent(Rect value)
        {
	        // allowEvents also mutes position events, which GarlavexToolItem switches off when nothing
	        // is available.
	        if (this.allowEvents && (this.positionChanged != null))
	        {
		        this.positionChanged(this, value);
	        }
        }
}
