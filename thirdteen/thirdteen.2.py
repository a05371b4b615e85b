"""Arranges the 13 dealt cards, given as arguments (suit & # $ * then A, 2-10, J, Q, K), for
Room.RunPythonScript. It prints one line: the same cards, front 3, middle 5, back 5. The back is the
strongest 5 of the 13, the middle the strongest 5 of the 8 left and the front the 3 left, so each
row is at least as strong as the one before it."""
import sys
from collections import Counter
from itertools import combinations

FACES = {'A': 14, 'K': 13, 'Q': 12, 'J': 11}


def rank(card):
    return FACES.get(card[1:]) or int(card[1:])


def strength(hand):
    """Orders hands by the usual ranking: the category, then the ranks that break a tie."""
    ranks = sorted((rank(card) for card in hand), reverse=True)
    counts = Counter(ranks)
    shape = sorted(counts.values(), reverse=True)
    tie = sorted(counts, key=lambda r: (counts[r], r), reverse=True)
    flush = len(hand) == 5 and len({card[0] for card in hand}) == 1
    wheel = ranks == [14, 5, 4, 3, 2]
    straight = len(counts) == 5 and (ranks[0] - ranks[4] == 4 or wheel)
    if wheel:
        tie = [5, 4, 3, 2, 1]  # the ace plays low
    if straight and flush:
        category = 8
    elif shape[0] == 4:
        category = 7
    elif shape[:2] == [3, 2]:
        category = 6
    elif flush:
        category = 5
    elif straight:
        category = 4
    elif shape[0] == 3:
        category = 3
    elif shape[:2] == [2, 2]:
        category = 2
    elif shape[0] == 2:
        category = 1
    else:
        category = 0
    return category, tie


def main(cards):
    back = max(combinations(cards, 5), key=strength)
    rest = [card for card in cards if card not in back]
    middle = max(combinations(rest, 5), key=strength)
    front = [card for card in rest if card not in middle]
    print(' '.join(front + list(middle) + list(back)))


if __name__ == '__main__':
    main(sys.argv[1:])
