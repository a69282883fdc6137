/*
 * Lists token kinds: the first four members take 0 to 3, and each other member takes the code of a
 * character, so no two values collide.
 */
namespace ObbeNex.Base.Formel
{
    public enum token_value
    {
        _NAME, _NUMBER, _END,
        _ERROR,
        PLUS = '+', MINUS = '-', MUL = '*', MUL1 ='x', MUL2 ='X', DIV = '/', DIV1 = ':', POW ='^',
        KOMMENT1 = ';', KOMMENT2 = (char)9,
        FCTARGTRENNUNG = ',',
        OEFFNENRUNDEKLAMMER = '(', SCHLIESSENRUNDEKLAMMER = ')', OEFFNENECKIGEKLAMMER = '[', SCHLIESSENECKIGEKLAMMER = ']',
        GRAD = '°',
        ZWEIERPOTENZ = '²',
        DREIERPOTENZ = '³',
    }
}
