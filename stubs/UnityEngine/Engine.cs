// Stand-in of the Unity engine: time, logging, random numbers, the camera, coroutine waits,
// and the host's side (Host): the frame loop and emptying the scene.
using System;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        // Read by the host, which then ends the program.
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;
    }

    public class WaitForSeconds
    {
        internal readonly double end;
        /// <summary>
        /// The end is fixed at construction, so a WaitForSeconds kept and yielded again does not
        /// wait; Unity counts from each yield.
        /// </summary>
        public WaitForSeconds(float seconds) => end = Time.now + seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Host
    {
        // One frame: Start where due, Update, triggers, coroutines, then the frame's destroys.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            var live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (var component in live.Where(c => !c.started && c.gameObject.activeInHierarchy))
            {
                component.started = true;
                component.Send("Start");
            }
            foreach (var component in live.Where(c => c.gameObject.activeInHierarchy)) component.Send("Update");
            Physics.Step();
            MonoBehaviour.Resume();
            Object.DestroyPending();
        }

        public static void Reset()
        {
            GameObject.all.Clear();
            MonoBehaviour.routines.Clear();
            InputAction.all.Clear();
            Physics.Clear();
            Application.quitRequested = false;
            Time.now = 0;
        }
    }
}
