namespace DadQuest.src.player
{
   
}
