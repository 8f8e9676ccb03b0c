/*
 * When disabled, hides every fire and then shows a random number of distinct fires, from none to
 * all, so the next activation shows a new layout.
 */
using UnityEngine;

public class RandomFire : MonoBehaviour
{
    public GameObject[] fires;

    private void OnDisable()
    {
        for (int i = 0; i < fires.Length; i++)
        {
            fires[i].SetActive(false);
        }

        int qtdFires = UnityEngine.Random.Range(0, fires.Length + 1);
        for (int i = 0; i < qtdFires; i++)
        {
            int randomFire = 0;
            // Redraws until it finds an inactive fire, which always exists because at most
            // fires.Length fires are switched on.
            do
            {
                randomFire = UnityEngine.Random.Range(0, fires.Length);
            } while (fires[randomFire].activeSelf);

            fires[randomFire].SetActive(true);
        }

    }
}
