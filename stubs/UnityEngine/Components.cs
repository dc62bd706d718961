// Stand-in for the Unity engine: renderers, particles, 2D bodies and colliders, camera, audio, UI text and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1);
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1, 1, 1);
        public float startLifetime = 5;
        [NonSerialized] List<float> deathTimes = new List<float>();

        public struct Particle { }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                deathTimes.Add(Time.time + startLifetime);
        }

        /// <summary>
        /// Only counts the live particles, up to the array's length, and fills nothing in, unlike
        /// Unity, which copies particle data into the array.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            deathTimes.RemoveAll(deathTime => deathTime <= Time.time);
            return Math.Min(particles.Length, deathTimes.Count);
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1, drag, angularVelocity;
        public Vector2 velocity;
        [NonSerialized] internal Vector2 force;

        public void AddForce(Vector2 force) { this.force += force; }
    }

    public class Collider2D : Component { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5, aspect = 1;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public class AudioSource : Component { }
    public class AudioClip : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
    }
}
