// Stand-in for the electronic road sign asset (an LED sign renderer): it only keeps the text the
// sign shows.
using UnityEngine;

namespace ElectronicRoadSign
{
  public class ElectronicRoadSignScript : MonoBehaviour
  {
    public string MessageText = "";
  }
}
