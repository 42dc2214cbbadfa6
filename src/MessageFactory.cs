using ServerSimulation;

public class MessageFactory{
	public static MessageBase buildErrorMessage(ushort errorCode){
		MessageBase messageBase = new MessageBase (MessageType.ERROR,new S2cErrorMessage(errorCode));	
		return messageBase;
	}
}
