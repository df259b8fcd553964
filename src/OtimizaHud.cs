/*
 * Runs in the editor and walks every descendant of this object. When one of its Inspector flags is
 * ticked, it either sets font index 2 on each UIBitmapFont or swaps Image sprites for the three
 * assigned replacements, logging what changed. Each flag works as a one-shot button: Update clears
 * it, rebuilds the child list with populateChildList and runs the pass once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class OtimizaHud : MonoBehaviour {

    public Sprite whenNull, whenBackground, whenUISprite;
    public bool executar, exec_changeFont;

    private ArrayList childs;

	void Start () {	
	}
	
    void Update () {

        if ( exec_changeFont )
        {

            exec_changeFont = false;
            populateChildList();
            int qtde = 0;

            for (int ii = 0; ii < childs.Count; ii++)
            {

                GameObject go = (GameObject)childs[ii];
                UIBitmapFont fonte = go.GetComponent<UIBitmapFont>();

                if (fonte != null)
                {
                    fonte.fontIndex = 2;
                    qtde++;
                }

            }

            print("Mudou " + qtde + " fontes!");


        }


        if ( executar )
        {

            executar = false;

            populateChildList();

            int qtde = 0;

            for (int ii = 0; ii < childs.Count; ii++)
            {

                GameObject go = (GameObject)childs[ii];

                Image imagem = go.GetComponent<Image>();

                if (imagem != null)
                {
                    if (imagem.sprite == null)
                    {
                        imagem.sprite = whenNull;
                        qtde ++;
                        print(go.name);
                    }
                    else
                    {
                        // Matching ignores case; a name containing "background" wins over
                        // "uisprite", and other sprites are left alone.
                        if (imagem.sprite.name.ToLower().IndexOf("background") >= 0)
                        {
                            imagem.sprite = whenBackground;
                            qtde++;
                            print(go.name);
                        }
                        else if (imagem.sprite.name.ToLower().IndexOf("uisprite") >= 0)
                        {
                            imagem.sprite = whenUISprite;
                            qtde++;
                            print(go.name);
                        }


                    }
                }
            }
            print("Qtde: " + qtde);
        }


	}

    private void populateChildList()
    {
        // The list is rebuilt on each pass so it matches the hierarchy at the moment the flag is
        // ticked.
        if (childs != null)
        {
            childs.Clear();
            childs = null;
        }
        childs = new ArrayList();
        namesRecursivelly(this.gameObject.transform);

    }

    /// <summary>
    /// Depth-first, each child added before its own children; the starting transform itself is not
    /// added.
    /// </summary>
    public void namesRecursivelly(Transform parent) 
	{
		foreach (Transform child in parent)
		{
			// Both branches add the child; the check only decides whether to descend.
			if (child.childCount > 0) {
                childs.Add(child.gameObject);
                namesRecursivelly(child);
			} else {
                childs.Add(child.gameObject);
			}
		}
	}

}
