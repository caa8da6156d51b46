using UnityEngine;

public interface IPageProvider
{
  /// Returns number of empty space in between each page. 
  float GetSpacing();
  /// Returns the total number of pages to use.
  int GetNumberOfPages();
   
  /// <summary>
  /// ProvidePage builds the page for an index. RemovePage receives an index together with a page's
  /// RectTransform.
  /// </summary>
  RectTransform ProvidePage(int index);
  void RemovePage(int index, RectTransform page);
}
