/*
 * Queues messages that carry a GenericData payload and hands them out later to delegates
 * registered per channel. SendMessage only enqueues, and each Update dequeues up to
 * MessageCapPerFrame entries in send order. Each entry goes either to the all-listeners delegate
 * (channel 0) or to the delegate for channels 1 to 10. Register also adds every function to the
 * all-listeners delegate, so a channel 0 message reaches every registered function. Handlers
 * therefore run in a later Update, never inside SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The value fields share offset zero, so writing one overwrites the others; read back only the
/// member that was stored. GameObject_ has an offset of its own past them.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct GenericData
{
	[FieldOffset(0)]
	public int Int_;
	[FieldOffset(0)]
	public float Float_;
	[FieldOffset(0)]
	public Vector3 Vector3_;
	[FieldOffset(16)]
	public GameObject GameObject_;

	/// <summary>
	/// Each constructor zeroes the overlapping fields first and writes its own value last. In the
	/// other order a later zero write at offset 0 would wipe the value: Int_ = 5 followed by
	/// Vector3_ = Vector3.zero reads back as 0.
	/// </summary>
	public GenericData(int value)
	{
		Float_ = 0;
		Vector3_ = Vector3.zero;
		GameObject_ = null;
		Int_ = value;
	}

	public GenericData(float value)
	{
		Int_ = 0;
		Vector3_ = Vector3.zero;
		GameObject_ = null;
		Float_ = value;
	}

	public GenericData(Vector3 value)
	{
		Int_ = 0;
		Float_ = 0;
		GameObject_ = null;
		Vector3_ = value;
	}

	public GenericData(GameObject value)
	{
		Int_ = 0;
		Float_ = 0;
		Vector3_ = Vector3.zero;
		GameObject_ = value;
	}

	/// <summary>
	/// These implicit conversions let callers pass an int, float, Vector3 or GameObject wherever a
	/// GenericData is expected, such as the data argument of SendMessage.
	/// </summary>
	public static implicit operator GenericData(int value)
	{
		return new GenericData(value);
	}

	public static implicit operator GenericData(float value)
	{
		return new GenericData(value);
	}

	public static implicit operator GenericData(Vector3 value)
	{
		return new GenericData(value);
	}

	public static implicit operator GenericData(GameObject value)
	{
		return new GenericData(value);
	}
}

public class MessageManager : MonoBehaviour
{
	private MessageFunction AllMessageFunctions;
	private MessageFunction Channel1;
	private MessageFunction Channel2;
	private MessageFunction Channel3;
	private MessageFunction Channel4;
	private MessageFunction Channel5;
	private MessageFunction Channel6;
	private MessageFunction Channel7;
	private MessageFunction Channel8_AI;
	private MessageFunction Channel9_Pause;
	private MessageFunction Channel10_Events; 
    private Queue<MsgPair> MessageQueue = new Queue<MsgPair>();
    /// <summary>
    /// Upper bound on messages dispatched per Update; anything beyond it waits in the queue for the
    /// next frame.
    /// </summary>
    public int MessageCapPerFrame = 9999;

    private struct MsgPair
	{
		public MESSAGE msg;
		public GameObject sender;
		public int channel;
		public GenericData data;
	}

	void Update()
	{
		// Dispatch stops when the queue empties, when the cap is spent, or when no function is
		// registered at all; in the last case messages stay queued until something registers.
		for (int i = MessageCapPerFrame; MessageQueue.Count > 0 && i > 0 && AllMessageFunctions != null; i--)
		{
            MsgPair pair = MessageQueue.Dequeue();
			// Any other number has no case, so such messages are dequeued and dropped.
			switch(pair.channel)
			{
				case 0:
					// No null check is needed here because the loop condition already requires
					// AllMessageFunctions to be non-null.
					AllMessageFunctions(pair.msg, pair.sender, pair.data);
					break;
				case 1:
					if (Channel1 != null)
						Channel1(pair.msg, pair.sender, pair.data);
					break;
				case 2:
					if(Channel2 != null)
						Channel2(pair.msg, pair.sender, pair.data);
					break;
				case 3:
					if(Channel3 != null)
						Channel3(pair.msg, pair.sender, pair.data);
					break;
				case 4:
					if(Channel4 != null)
						Channel4(pair.msg, pair.sender, pair.data);
					break;
				case 5:
					if(Channel5 != null)
						Channel5(pair.msg, pair.sender, pair.data);
					break;
				case 6:
					if(Channel6 != null)
						Channel6(pair.msg, pair.sender, pair.data);
					break;
				case 7:
					if(Channel7 != null)
						Channel7(pair.msg, pair.sender, pair.data);
					break;
				case 8:
					if(Channel8_AI != null)
						Channel8_AI(pair.msg, pair.sender, pair.data);
					break;
				case 9:
					if(Channel9_Pause != null)
						Channel9_Pause(pair.msg, pair.sender, pair.data);
					break;
				case 10:
					if(Channel10_Events != null)
						Channel10_Events(pair.msg, pair.sender, pair.data);
					break;
			}
		}
	}

	/// <summary>
	/// Only enqueues, so nothing is called until the next Update.
	/// </summary>
	public void SendMessage(MESSAGE msg, GameObject sender, GenericData data, int channel = 0)
	{
		MsgPair m;
		m.msg = msg;
		m.sender = sender;
		m.channel = channel;
		m.data = data;
		MessageQueue.Enqueue(m);
	}
	public void Register(MessageFunction function, int channel = 0)
	{
		AllMessageFunctions += function;
		switch(channel)
		{
			case 1:
				Channel1 += function;
				break;
			case 2:
				Channel2 += function;
				break;
			case 3:
				Channel3 += function;
				break;
			case 4:
				Channel4 += function;
				break;
			case 5:
				Channel5 += function;
				break;
			case 6:
				Channel6 += function;
				break;
			case 7:
				Channel7 += function;
				break;
			case 8:
				Channel8_AI += function;
				break;
			case 9:
				Channel9_Pause += function;
			break;
			case 10:
				Channel10_Events += function;
				break;
		}
	}

	/// <summary>
	/// Pass the same channel that was used in Register. Otherwise the function leaves the
	/// all-listeners delegate but stays in its channel delegate and keeps receiving that channel's
	/// messages.
	/// </summary>
	public void Unregister(MessageFunction function, int channel = 0)
	{
		AllMessageFunctions -= function;
		switch(channel)
		{
			case 1:
				Channel1 -= function;
				break;
			case 2:
				Channel2 -= function;
				break;
			case 3:
				Channel3 -= function;
				break;
			case 4:
				Channel4 -= function;
				break;
			case 5:
				Channel5 -= function;
				break;
			case 6:
				Channel6 -= function;
				break;
			case 7:
				Channel7 -= function;
				break;
			case 8:
				Channel8_AI -= function;
				break;
			case 9:
				Channel9_Pause -= function;
				break;
			case 10:
				Channel10_Events -= function;
				break;
		}
	}
    /// <summary>
    /// Clearing the all-listeners delegate makes the Update loop condition false, so no queued
    /// message is dispatched after quit or destruction.
    /// </summary>
    void OnApplicationQuit()
    {
        AllMessageFunctions = null;
    }
    void OnDestroy()
    {
        AllMessageFunctions = null;
    }
	public delegate void MessageFunction(MESSAGE msg, GameObject sender, GenericData data);
}
