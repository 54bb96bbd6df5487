using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Sets HDTime from the time server named by the setting NTP_SERVER. With no server set, or none
/// answering, HDTime keeps the device's clock.
/// </summary>
public static class NTPClient
{
    private const int TimeOutMilliseconds = 2000;

    public static void LoadRealTime()
    {
        string server = Environment.GetEnvironmentVariable("NTP_SERVER");
        if (string.IsNullOrEmpty(server))
        {
            return;
        }

        try
        {
            byte[] packet = new byte[48];
            // LI 0, version 3, mode 3 (client).
            packet[0] = 0x1B;
            using (UdpClient client = new UdpClient())
            {
                client.Client.ReceiveTimeout = TimeOutMilliseconds;
                client.Connect(server, 123);
                client.Send(packet, packet.Length);
                IPEndPoint remote = null;
                packet = client.Receive(ref remote);
            }

            // The transmit timestamp: seconds since 1900 in bytes 40..43, big-endian.
            ulong seconds = ((ulong)packet[40] << 24) | ((ulong)packet[41] << 16) | ((ulong)packet[42] << 8) | packet[43];
            HDTime.TimeInitialize((long)seconds - 2208988800L);
        }
        catch (Exception e)
        {
            Debug.Log("NTPClient : " + e.Message);
        }
    }
}
