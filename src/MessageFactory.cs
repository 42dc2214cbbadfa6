/*
 * Builds an ERROR-type message that wraps an S2cErrorMessage carrying the given code.
 */
using ServerSimulation;

public class MessageFactory{
	public static MessageBase buildErrorMessage(ushort errorCode){
		return new MessageBase (MessageType.ERROR,new S2cErrorMessage(errorCode));
	}
}
