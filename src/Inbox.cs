/*
 * Builds one inbox message, such as a friend gift, friend request or system entry, from a parsed
 * JSON object and exposes its fields through getters. Optional keys are copied only when present,
 * so absent ones keep the default of zero or null. The exception is giftType, which falls back to
 * an empty string.
 */
using System;
using WyrmTale;

/// <summary>
/// Inbox class
/// </summary>

[Serializable]
public class Inbox
{
	private double inboxID;
	private double senderSocialID;
	private double senderPlayerID;
	private string senderName;
	private double receiverSocialID;
	private double receiverPlayerID;
	private string receiverName;
	private string type;
	private int qty;
	private string status;
	private string text;
	private string giftType;
	
	public Inbox(JSON parameters){
		// The three ID keys are checked in order, so if more than one is present the system ID
		// wins over the request ID, which wins over the gift ID.
		if(parameters.fields.ContainsKey("inboxFriendGiftID")) inboxID = double.Parse(parameters.ToString("inboxFriendGiftID"));
		if(parameters.fields.ContainsKey("inboxFriendRequestID")) inboxID = double.Parse(parameters.ToString("inboxFriendRequestID"));
		if(parameters.fields.ContainsKey("inboxSystemID")) inboxID = double.Parse(parameters.ToString("inboxSystemID"));
		if(parameters.fields.ContainsKey("senderSocialID")) senderSocialID = double.Parse(parameters.ToString("senderSocialID"));
		if(parameters.fields.ContainsKey("senderPlayerID")) senderPlayerID = double.Parse(parameters.ToString("senderPlayerID"));
		if(parameters.fields.ContainsKey("senderName")) senderName = parameters.ToString("senderName");
		if(parameters.fields.ContainsKey("receiverSocialID")) receiverSocialID = double.Parse(parameters.ToString("receiverSocialID"));
		// Unlike the sender fields, receiverPlayerID, type, qty, status and text are read without
		// a presence check. double.Parse throws FormatException when the text is not a number.
		receiverPlayerID = double.Parse(parameters.ToString("receiverPlayerID"));
		if(parameters.fields.ContainsKey("receiverName")) receiverName = parameters.ToString("receiverName");
		type = parameters.ToString("type");
		qty = parameters.ToInt("qty");
		status = parameters.ToString("status");
		text = parameters.ToString("text");
		if(parameters.fields.ContainsKey("giftType")) giftType = parameters.ToString("giftType");
		else giftType = string.Empty;
	}
	
	public double getInboxID(){
		return inboxID;
	}
	
	public double getSenderSocialID(){
		return senderSocialID;
	}
	
	public double getSenderPlayerID(){
		return senderPlayerID;
	}
	
	public string getSenderName(){
		return senderName;
	}
	
	public double getReceiverSocialID(){
		return receiverSocialID;
	}
	
	public double getReceiverPlayerID(){
		return receiverPlayerID;
	}
	
	public string getReceiverName(){
		return receiverName;
	}
	
	public string getType(){
		return type;
	}
	
	public int getQty(){
		return qty;
	}
	
	public string getStatus(){
		return status;
	}
	
	public string getText(){
		return text;
	}
	
	public string getGiftType(){
		return giftType;
	}
}
