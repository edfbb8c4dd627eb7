/*
 * Shows a text asset as a two-page spread while a player reads it. Grabbing the book notifies the
 * owner and opens it. Opening moves the book camera over the pages, plays the open animation and
 * renders the current spread; page turns and closing are accepted only after the animation ends.
 * Closing plays the animation backwards, hides pages and camera, and re-enables the owner.
 */
using UnityEngine;
using System.Collections;

public class Book : MonoBehaviour {
    public Dude owner;
    public TextMesh leftPage;
    public TextMesh rightPage;
    public Camera bookCamera;
    public TextAsset bookText;
    public int currentPage;
    
    public AudioClip openSound;
    public AudioClip closeSound;
    
    private Transform pageHinge;
    private bool opened = false;
    private int charsPerPage;
    private int totalPages;
    private string fullText;
    
    private int charsPerLine = 45;
    private int linesPerPage = 10;

    private void Start() {
        pageHinge = transform.Find("book_hinge_page");
        pageHinge.gameObject.SetActive(false);
        
        // With 45 characters per line and 10 lines, a page holds 450 characters, cut by count
        // before word wrapping.
        charsPerPage = charsPerLine * linesPerPage;
        fullText = bookText.text;
        // A part page counts as a page, so 1000 characters gives 3.
        totalPages = Mathf.CeilToInt((float)fullText.Length / charsPerPage);
    }
    
    private void OnGrabbed(){
        owner.SendMessage("OnGrabSuccess", gameObject);
        if(!opened){
            SendMessage("OnOpen");
        }
    }
    
    private void Update() {
        if (opened) {
            if (Input.GetButtonDown("Horizontal_0")) {
                float dir = Input.GetAxis("Horizontal_0");
                // A forward turn needs the next left page to exist: with 3 pages, 0 + 2 < 3 allows
                // page 2, but 2 + 2 does not, so it stops there.
                if (dir > 0 && currentPage + 2 < totalPages) {
                    currentPage += 2;
                    RenderPageText(currentPage);
                    audio.Play();
                } else if (dir < 0 && currentPage > 0) {
                    currentPage -= 2;
                    RenderPageText(currentPage);
                    audio.Play();
                }
            }
            else if (Input.GetButtonDown("Block_0")) {
                SendMessage("OnClose");
            }
        }
    }
    
    private void RenderPageText(int page) {
        string left = null;
        string right = null;
        
        // Text shorter than one page goes whole onto the left page, whatever the page index.
        if (fullText.Length < charsPerPage) {
            left = fullText;
            right = string.Empty;
        }
        else {
            // Starts are clamped to the text length so a missing page becomes an empty substring;
            // with 1000 characters on page 2, left spans 900 to 999 and right starts at 1000 with
            // length 0.
            int leftStart = Mathf.Min(page * charsPerPage, fullText.Length);
            int rightStart = Mathf.Min((page + 1) * charsPerPage, fullText.Length);
            left = fullText.Substring(leftStart, Mathf.Min(charsPerPage, fullText.Length - leftStart));
            right = fullText.Substring(rightStart, Mathf.Min(charsPerPage, fullText.Length - rightStart));
        }

        left = Utils.WordWrap(left, charsPerLine);
        right = Utils.WordWrap(right, charsPerLine);

        leftPage.text = left;
        rightPage.text = right;
    }
    
    private IEnumerator OnOpen() {
        // move reader to the pages
        bookCamera.transform.position = transform.position + Vector3.up * 0.35f;
        bookCamera.gameObject.SetActive(true);
        
        animation["book_open"].speed = 1;
        animation.Play("book_open");
        audio.PlayOneShot(openSound);
    
        leftPage.gameObject.SetActive(true);
        rightPage.gameObject.SetActive(true);
        RenderPageText(currentPage);
        
        yield return new WaitForSeconds(animation["book_open"].length);
        // Update ignores page input until this flag is set, so nothing turns during the opening
        // animation.
        opened = true;
        
        // close the player's inventory
        owner.SendMessage("OnDisable");
    }
    
    private IEnumerator OnClose() {
        // Starting at the end with speed -1 plays the open clip in reverse; the extra 0.01 seconds
        // waits past its finish.
        animation["book_open"].normalizedTime = 1;
        animation["book_open"].speed = -1;
        animation.Play("book_open");
        audio.PlayOneShot(closeSound);
        yield return new WaitForSeconds(animation["book_open"].length + 0.01f);
        
        leftPage.gameObject.SetActive(false);
        rightPage.gameObject.SetActive(false);
        
        opened = false;
        bookCamera.gameObject.SetActive(false);
        transform.localScale = Vector3.one;
        
        // reopen player's inventory
        owner.SendMessage("OnEnable");
    }
}
