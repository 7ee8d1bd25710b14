public class BCCard {
    
}
