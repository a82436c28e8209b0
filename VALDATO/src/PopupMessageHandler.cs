/*
 * Shows a stack of popup message boxes at the bottom right of the primary screen's working area,
 * run by one background thread. AddMessage wraps each PopupInfo in a boxContainer with a tick
 * budget and queues it. messageLoop wakes on the hasPopups event and retires expired boxes. It
 * then moves at most one queued box into the active list, up to MaxBoxes, and lays out the active
 * boxes from the bottom up. Changes to the forms go through BeginInvoke, and the shared lists are
 * guarded by lock(this).
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace VALDATO
{
	public class PopupMessageHandler : System.ComponentModel.Component
	{
      	protected Queue boxes = new Queue();
		protected ArrayList activeBoxes = new ArrayList();
		private ArrayList deadBoxes = new ArrayList();
		
		protected int maxboxes = 5;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(5)]
		[DescriptionAttribute("The maximum number of info boxes to display simultaneously")]
		public int MaxBoxes
		{
			get{return maxboxes;}
			set {maxboxes=value;}
		}
		
		protected int defaultDisplayPeriod = 5;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(5)]
		[DescriptionAttribute("The default period of time in seconds, an info box will be displayed")]
		public int DefaultDisplayPeriod
		{
			get{return defaultDisplayPeriod;}
			set
			{
				if (value > 0) { defaultDisplayPeriod = value; }
			}
		}

		protected int dropspeed = 5;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(5)]
		[DescriptionAttribute("The number of pixels a box will drop every tick if not directly on top of another")]
		public int Dropspeed
		{
			get{return dropspeed;}
			set
			{
				if (value > 0) { dropspeed = value; }
			}
		}
		
		private ManualResetEvent hasPopups = new ManualResetEvent(false);
		private Thread messageThread;
		
		protected int timerInterval = 10;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(10)]
		[DescriptionAttribute("The period for checking age and position of info boxes in milliseconds")]
		public int Ticklength
		{
			get{return timerInterval;}
			set
			{
				// Intervals below 10 ms are ignored; AddMessage divides by this value, so it must
				// stay nonzero.
				if (value >= 10) { timerInterval = value; }
			}
		}
		
		protected int initialDrop=5;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(5)]
		[DescriptionAttribute("The number of pixels a box will appear above other boxes")]
		public int InitialDrop
		{
			get {return initialDrop;}
			set 
			{
				// Only 0 through 4 are accepted; any other value leaves the setting unchanged.
				if (value >= 0 && value < 5) { initialDrop = value; }
			}
		}
		
		protected bool showTimeInTitle = true;
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute(true)]
		[DescriptionAttribute("Show the time in the titlebar if true")]
		public bool TimeInTitle
		{
			get{return showTimeInTitle;}
			set{showTimeInTitle=value;}
		}
		
		
		protected string title="Info";
		[CategoryAttribute("Behavior")]
		[DefaultValueAttribute("Info")]
		[DescriptionAttribute("The Title String of the Popup Infos")]
		public string WindowTitle
		{
			get{return title;}
			set{title=value;}
		}

		/// <summary>
		/// Pairs a popup with its remaining tick count and a flag for whether it has been placed on
		/// screen yet.
		/// </summary>
		protected class boxContainer
		{
			public PopupInfo box;
			protected int ticksLeft;
			public bool started = false;
		
			public boxContainer(PopupInfo info, int ttl) 
			{
				box = info;
				ticksLeft  = ttl;
			}
			
			public bool Dead()
			{
				// Called once per loop tick, so each call uses up one tick; a disabled box is dead
				// at once and, by short-circuit, its count is left alone.
				if (!box.Enabled || --ticksLeft <= 0) 
				{
					return true;
				}
				return false;
			}
		}


		public PopupMessageHandler(IContainer container) : this()
		{
			// Registering with the container lets the container dispose this component.
			container.Add(this);
		}		
		
		boxContainer lastBoxContainer = null;
		private System.ComponentModel.Container components = null;
		
		public PopupMessageHandler()
		{
			InitializeComponent();
			setup();
		}
		
		private void setup()
		{
			messageThread = new Thread(new ThreadStart(messageLoop));
			messageThread.Name="popMessageLoop";
			// A background thread, so the endless loop does not keep the process alive.
			messageThread.IsBackground = true;
			messageThread.Start();
		}
		
		public void AddMessage(string text, Control receiver, PIDelegate pd, object arg) 
		{
			AddMessage(text, receiver, pd, arg, DefaultDisplayPeriod);
		}
		
		public void AddMessage(string text, Control receiver, PIDelegate pd, object arg, int ttl)                            
		{
		      // immediately make the last message die, but not null so we don't have an endless assignment loop
		      if (lastBoxContainer != null)
		      {
		        RemoveMessage(lastBoxContainer);
		        lastBoxContainer = null;
		      }
		      
		      PopupInfo newBox = new PopupInfo(text, pd, receiver, arg);
		      if (showTimeInTitle) { newBox.Text = title+" "+DateTime.Now.ToLongTimeString(); }
		       
		      // Converts seconds to loop ticks, e.g. 5 s with a 10 ms tick gives 500 ticks. Dead
		      // counts it down, so a box leaves when its period ends, or when disabled or replaced.
		      int ticks = ttl*1000/timerInterval;

		      boxContainer newBoxCont = new boxContainer(newBox, ticks);
		      lastBoxContainer = newBoxCont;
		      lock(this) { boxes.Enqueue(newBoxCont); }
		      hasPopups.Set();
		}
		
		public void AddMessage(string text) 
		{
			AddMessage(text, null, null, null, defaultDisplayPeriod);
		}
		
		public void AddMessage(string text, int ttl) 
		{
			AddMessage(text, null, null, null, ttl);
		}
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() { }
		
		private void messageLoop() 
		{
			while (true) 
			{
				// Blocks while nothing is queued or shown, so an idle handler does no work.
				hasPopups.WaitOne();
				
				foreach(boxContainer bc in activeBoxes) 
				{   // Add boxes from activeBox queue to removalbox queue if dead
				    if(bc.Dead()) {
					// Disposal runs on the box's own UI thread; a box never created or already
					// disposing is only dropped from the list.
					if (bc.box.Created && !bc.box.Disposing) { bc.box.BeginInvoke(new CallMethod0(bc.box.DisposeHandler),null); }
					lock(this) { deadBoxes.Add(bc); }
					}
				}
				// Removal happens after the loop because an ArrayList cannot change while foreach
				// walks it.
				lock(this)
				{
					foreach(boxContainer bc in deadBoxes) 
					{
						activeBoxes.Remove(bc);
					}
				}
				
				boxContainer boxcont;
				// At most one box enters per tick, so a burst of messages appears one box per
				// interval.
				if (activeBoxes.Count < maxboxes && boxes.Count > 0 ) 
				{
					lock(this) { boxcont = (boxContainer)boxes.Dequeue(); }
					activeBoxes.Add(boxcont);
				}
				
        // setTop starts at the working area's bottom and becomes each box's top, so each box
        // stacks on the one below it.
        int setTop = Screen.PrimaryScreen.WorkingArea.Bottom;
        
        foreach(boxContainer bc in activeBoxes) 
        {
          setTop = setBoxPosition(bc,setTop);
        }

				Thread.Sleep(timerInterval);
				if (activeBoxes.Count == 0) 
				{
					// Resets only when the queue is empty too, checked under the same lock that
					// AddMessage enqueues with.
					lock(this) { if (boxes.Count == 0) { hasPopups.Reset(); } }
				}
			}
		}
		
		private void RemoveMessage(boxContainer bc)
		{
			// AddMessage also uses this to drop the previous message at once; deadBoxes is the
			// list the loop strips from activeBoxes.
			if (bc.box.Created && !bc.box.Disposing) { bc.box.BeginInvoke(new CallMethod0(bc.box.DisposeHandler),null); }
			lock(this) { deadBoxes.Add(bc); }
		}


		/// <summary>
		/// Returns the placed box's top edge, which the caller passes on as the limit for the next
		/// box up.
		/// </summary>
		protected int setBoxPosition(boxContainer bc, int top) {
        PopupInfo box = bc.box;
			if (!bc.started) 
			{
				// First placement is right-aligned with the bottom edge initialDrop pixels above
				// the limit: top 1040, height 100 and drop 5 give y 935.
				int y = top - box.Height - initialDrop;
				Point np = new Point(Screen.PrimaryScreen.WorkingArea.Right - box.Width, y);
				if (box.InvokeRequired) { box.BeginInvoke(new CallMethod1(bc.box.SetLocationHandler), new object[] {np}); }
				else { box.Location = np; }
				bc.started = true;
				return y;
			}
			else 
			{
				int gap = 0;
				int boxBottom = box.DesktopBounds.Bottom;
				// Moves toward the limit by at most dropspeed per tick: with top 1040 and bottom
				// 1000 the gap is 5, and with bottom 1037 it is 3, so the box lands exactly.
				gap = ( Math.Abs(top - boxBottom) > dropspeed) ? dropspeed : top - boxBottom;
				Point dp = new Point(box.Location.X, box.Location.Y+gap);
				
				if (box.Created && !box.Disposing)
				{
				box.BeginInvoke(new CallMethod1(bc.box.SetLocationHandler), new object[] {dp});
				return box.DesktopBounds.Top;
				}
				else
				{
				// A box not yet created or being disposed leaves the limit unchanged for the next
				// box.
				return top;
				}
			}
		}

	}
	
}
