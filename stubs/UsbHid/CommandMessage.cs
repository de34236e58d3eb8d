// Stand-in for the UsbHid library's command message: a command byte and its parameters.
namespace UsbHid.USB.Classes.Messaging
{
    public class CommandMessage
    {
        public byte Command { get; }
        public byte[] Parameters { get; }

        public CommandMessage(byte command, byte[] parameters)
        {
            Command = command;
            Parameters = parameters;
        }
    }
}
