// Stand-in for the KBEngine client plug-in: its event bus and Entity; the game server is played by the host.
using System;
using System.Collections.Generic;

namespace KBEngine
{
    public class Entity
    {
        bool player;
        public Entity(bool player) { this.player = player; }
        public bool isPlayer() { return player; }
    }

    public class Event
    {
        static List<(string name, object obj, string method)> outs = new(), ins = new();

        public static void registerOut(string eventname, object obj, string funcname) { outs.Add((eventname, obj, funcname)); }
        public static void deregisterOut(string eventname, object obj, string funcname) { outs.Remove((eventname, obj, funcname)); }
        public static void registerIn(string eventname, object obj, string funcname) { ins.Add((eventname, obj, funcname)); }

        public static void fireOut(string eventname, params object[] args) { fire(outs, eventname, args); }

        // 发往服务器的事件
        public static void fireIn(string eventname, params object[] args)
        {
            Console.WriteLine("KBEngine fireIn: " + eventname + "(" + string.Join(", ", args) + ")");
            fire(ins, eventname, args);
        }

        static void fire(List<(string name, object obj, string method)> list, string eventname, object[] args)
        {
            foreach (var r in list.FindAll(r => r.name == eventname))
            {
                r.obj.GetType().GetMethod(r.method).Invoke(r.obj, args);
            }
        }
    }
}
