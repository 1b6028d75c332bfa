/*
 * Keeps each parallax layer scrolling endlessly by cycling three pooled sprite tiles per layer,
 * placed 42.66 units apart as left, middle and right. Start builds the tiles from the pool and
 * hides them. LateUpdate then calls Reposition periodically, which moves the tile the layer's
 * camera has left behind to the far side and rotates the row so column 0 stays leftmost.
 * ShowSprites switches a whole background on or off at once, while Fade tweens its alpha over one
 * second.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Background : MonoBehaviour
{
    const int BG_OBJECTS = 3;
    /// <summary>
    /// Distance between neighbouring tile centres in a row; Reposition also uses it to place a
    /// wrapped tile.
    /// </summary>
    const float BACKGROUND_DISTANCE = 42.66f;
    /// <summary>
    /// Seconds of accumulated frame time between Reposition checks in LateUpdate.
    /// </summary>
    const float MAX_REPOSITION_TIME = 0.7f;

    float vertExtent;
    float horzExtent;

    public float rightBound;
    public float leftBound;

    public SpriteRenderer[] spriteRendererPrefabs;
    public Camera[] cameras;

    /// <summary>
    /// Indexed [layer, column], with columns ordered left to right by position; Reposition keeps
    /// that order after every shift.
    /// </summary>
    SpriteRenderer[,] spriteRenderers;
    float repositionTime;

    void Start()
    {
        spriteRenderers = new SpriteRenderer[spriteRendererPrefabs.Length, BG_OBJECTS];

        vertExtent = Camera.main.orthographicSize;
        // Half the visible width in world units: the orthographic half-height scaled by the
        // screen's aspect ratio.
        horzExtent = vertExtent * Screen.width / Screen.height;


        SpriteRenderer sr0 = spriteRendererPrefabs[0];
        // Offsets from the middle tile's x at which the view edge reaches that tile's edge; with a
        // 42.66-wide sprite and horzExtent 10, rightBound is 11.33 and leftBound -11.33. Only the
        // first prefab's sprite is measured, and the result is used for every layer.
        leftBound = horzExtent - (sr0.sprite.bounds.size.x) / 2f;
        rightBound = (sr0.sprite.bounds.size.x / 2f) - horzExtent;


        // Pools must exist before SpawnSpriteRendererPrefab takes objects from them.
        PreparePoolBackground();

        for (int i = 0; i < spriteRendererPrefabs.Length; i++)
        {
            for (int j = 0; j < BG_OBJECTS; j++)
            {
                spriteRenderers[i, j] = SpawnSpriteRendererPrefab(i);
                spriteRenderers[i, j].gameObject.SetActive(true);

                // Column 2 goes to +42.66; column 1 is not moved and keeps the position the pooled
                // object already has.
                if (j > 1)
                {
                    spriteRenderers[i, j].transform.position = Vector2.right * BACKGROUND_DISTANCE * (j - 1);
                }

                // For column 0 this places the tile at -42.66, so each row stands at -42.66, 0 and +42.66.
                if (j < 1)
                    spriteRenderers[i, j].transform.position = Vector2.left * BACKGROUND_DISTANCE * (1 - j);
            }
        }
        // Tiles stay invisible until ShowSprites(true) or Fade(true) is called.
        ShowSprites(false);
    }
    void    PreparePoolBackground()
    {

        for (int i = 0; i < spriteRendererPrefabs.Length; i++)
        {
            for (int j = 0; j < BG_OBJECTS; j++)
            {
                // Runs once per column for each prefab, requesting a pool of BG_OBJECTS objects
                // for that prefab each time.
                ObjectPoolingManager.Instance.CreatePool(spriteRendererPrefabs[i].gameObject, BG_OBJECTS, BG_OBJECTS);
                List<GameObject> auxList = ObjectPoolingManager.Instance.GetObjects(spriteRendererPrefabs[i].gameObject.name);

                foreach (GameObject go in auxList)
                {
                    go.transform.rotation = Quaternion.identity;
                    go.transform.localScale = Vector3.one;
                    go.transform.parent = this.transform;
                    go.transform.position = Vector2.zero;
                    go.SetActive(false);
                }
            }
        }
    }
    public SpriteRenderer SpawnSpriteRendererPrefab(int    bgPos)
    {
        // Looks up the pool by prefab name, the same key used in PreparePoolBackground.
        return ObjectPoolingManager.Instance.GetObject(spriteRendererPrefabs[bgPos].name).GetComponent<SpriteRenderer>();
    }
    void LateUpdate()
    {
        repositionTime += Time.deltaTime;

        // The counter resets to zero rather than carrying over the remainder.
        if (repositionTime >= MAX_REPOSITION_TIME)
        {
            Reposition();
            repositionTime = 0;
        }
    }
    public void Reposition()
    {
        //reposition
        for (int i = 0; i < spriteRendererPrefabs.Length; i++)
        {
            SpriteRenderer    middle = spriteRenderers[i, 1];
            // Each layer follows its own camera, so cameras needs at least as many entries as
            // spriteRendererPrefabs.
            Camera        camera = cameras[i];

            // The camera has moved past the middle tile to the right. The leftmost tile jumps to
            // 42.66 beyond the rightmost, then the row rotates left; for example, tiles at -42.66,
            // 0 and 42.66 become 0, 42.66 and 85.32.
            if (camera.transform.position.x > middle.transform.position.x + rightBound)
            {
                spriteRenderers[i, 0].transform.position = spriteRenderers[i, 2].transform.position + Vector3.right * BACKGROUND_DISTANCE;
                SpriteRenderer    temp = spriteRenderers[i, 0];
                for (int j = 0; j < BG_OBJECTS - 1; j++)
                {
                    spriteRenderers[i, j] = spriteRenderers[i, j + 1];
                }
                spriteRenderers[i, 2] = temp;
            }
            // Mirror of the case above, still comparing against middle as it was read before any
            // shift in this pass.
            if (camera.transform.position.x < middle.transform.position.x + leftBound)
            {
                spriteRenderers[i, 2].transform.position = spriteRenderers[i, 0].transform.position + Vector3.left * BACKGROUND_DISTANCE;
                SpriteRenderer    temp = spriteRenderers[i, 2];
                for (int j = BG_OBJECTS - 1; j > 0; j--)
                {
                    spriteRenderers[i, j] = spriteRenderers[i, j - 1];
                }
                spriteRenderers[i, 0] = temp;
            }
        }
    }

    public void    ShowSprites(bool    show)
    {
        int layerCount = spriteRenderers.GetLength(0);
        int tileCount = spriteRenderers.GetLength(1);

        for (int j = 0; j < layerCount; j++)
        {
            for (int k = 0; k < tileCount; k++)
            {
                SpriteRenderer    sprRenderer = spriteRenderers[j, k];

                Color color = sprRenderer.color;
                // Alpha is set together with enabled, so a later Fade(true) tweens up from 0
                // instead of starting fully opaque.
                color.a = (show) ? 1 : 0;
                sprRenderer.color = color;
                sprRenderer.enabled = show;
            }
        }
    }
    public void    Fade(bool   show)
    {
        int layerCount = spriteRenderers.GetLength(0);
        int tileCount = spriteRenderers.GetLength(1);

        for (int j = 0; j < layerCount; j++)
        {
            for (int k = 0; k < tileCount; k++)
            {
                SpriteRenderer    sprRenderer = spriteRenderers[j, k];

                // Cancels any fade still running on this renderer, so the new call takes over
                // instead of competing with it.
                sprRenderer.DOKill();
                if (show)
                    sprRenderer.enabled = true;
                sprRenderer.DOFade(((show == true) ? 1 : 0), 1).OnComplete(()=>
                    {
                        // When any tile's fade-out completes, every renderer in this background is
                        // disabled, not just the one that faded.
                        if (show == false)
                        {
                            for (int m = 0; m < layerCount; m++)
                            {
                                for (int n = 0; n < tileCount; n++)
                                {
                                    spriteRenderers[m, n].enabled = false;
                                }
                            }
                        }
                    });
            }
        }
    }

}
