/*
 * Drives a cutscene through a list of pages. Start hides every page and reveals the page at
 * pageIndex. ButtonNext either reveals that page's next element or moves to the next page.
 * ButtonRefresh then decides which of the continue, next and skip buttons is visible. pageIndex
 * and each page's elementIndex are the shared state that these paths read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelviRio
{
    public class NovelCutsceneManager : MonoBehaviour
    {
        public int pageIndex;
        [Header("Button Setup"), Space(5)]
        public GameObject buttonContinue;
        public GameObject buttonNext;  
        public GameObject buttonSkip;  
   
        [Header("Cutscene Setup"), Space(5)]
        public List<NovelPage> pages;
        [Header("Specify Scene To Load on End")]
        public string endSceneToLoad = string.Empty;

        private void Start(){

            HideAllPages();
            
            if (pages.Count > 0) {
                // Starts at the inspector value of pageIndex, which need not be 0, and shows the
                // element at that page's stored elementIndex.
                NovelPage firstPage = pages[pageIndex];
                firstPage.gameObject.SetActive(true);
                firstPage.ShowElement(firstPage.elementIndex);
                ButtonRefresh();
            }  
        }

        public void ButtonNext(){
           if(pages.Count > 0 && pageIndex <= (pages.Count - 1))    {
                //Get The Active Page
                NovelPage currentPage = pages[pageIndex];
                
                // The page keeps revealing while elementIndex is at most Count-2; with 4 elements,
                // indices 0 to 2 reveal the next element and index 3 switches pages.
                if(currentPage.elementIndex <= (currentPage.elements.Count - 2)){
                    currentPage.ShowNextElement();

                }else {
                    ShowNextPage();
                }
                    
            }
             ButtonRefresh();
        }

        public void ButtonSkip(){
            UnityEngine.SceneManagement.SceneManager.LoadScene(endSceneToLoad);
        }

        private void ButtonRefresh(){
            buttonContinue.SetActive(false);
            buttonNext.SetActive(false);
            buttonSkip.SetActive(false);

            // Continue replaces Next and Skip only on the last page once its last element is
            // shown, e.g. 3 pages, pageIndex 2, 5 elements, elementIndex 4.
            if(pageIndex >= (pages.Count - 1)){
                NovelPage currentPage = pages[pageIndex];
              
                if(currentPage.elementIndex >= (currentPage.elements.Count - 1)) {
                    buttonContinue.SetActive(true);
               
                }
                else {
                    buttonNext.SetActive(true);
                    buttonSkip.SetActive(true);
                }

            }else {
                buttonNext.SetActive(true);
                buttonSkip.SetActive(true);
            }
        }

        private void ShowNextPage(){
           
                    pages[pageIndex].gameObject.SetActive(false);
                
                    //Increment Index
                    pageIndex += 1;
                    
                    NovelPage nextPage = pages[pageIndex];
                    nextPage.gameObject.SetActive(true);
                    // The next page opens at its own stored elementIndex, which is not reset here.
                    nextPage.ShowElement(nextPage.elementIndex);              
        }
       
        //Hide All Pages
        private void HideAllPages() {

            if (pages.Count > 0) {

                foreach (NovelPage page in pages) {
                    page.HideAll();  
                    page.gameObject.SetActive(false);
                }
            }
        }


    }

}
