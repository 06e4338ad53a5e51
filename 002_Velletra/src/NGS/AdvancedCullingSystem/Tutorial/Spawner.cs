/*
 * Repeatedly instantiates a prefab at this object's position with a random rotation and a random
 * uniform scale, one spawn each time the delay elapses, until the count passes its limit.
 */
using UnityEngine;

namespace NGS.AdvancedCullingSystem.Tutorial
{
    public class Spawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private int _maxInstances = 2000;
        [SerializeField]
        private float _delay = 0.02f;

        private int _counter;
        private float _timer;


        private void Update()
        {
            _timer += Time.deltaTime;

            if (_timer > _delay)
            {
                Spawn();
                // Resetting to zero drops any leftover time, so at most one instance spawns per
                // frame.
                _timer = 0f;
                _counter++;

                // With the default of 2000, the component disables itself after the 2001st spawn.
                if (_counter > _maxInstances)
                    enabled = false;
            }
        }

        private void Spawn()
        {
            var go = Instantiate(_prefab);
            go.transform.position = transform.position;
            go.transform.rotation = Random.rotation;
            go.transform.localScale = Vector3.one * Random.Range(1f, 2.5f);
        }
    }
}
